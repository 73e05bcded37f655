// The game server stand-in: changes that commands make to the stored player, each also sent back
// as the action of the shape src/CustomAction.cs reads ({Type, Id, Value}).
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Actions
    {
        const string ProfileId = "Profile.Default";

        // Update.Resource, Value {Delta, Purpose}: adds delta to the profile's "Resource.Gold" and
        // the like. A spend the balance can't cover changes nothing and answers false.
        public static bool ChangeResource(CommandContext context, string resourceId, int delta, string purpose)
        {
            JObject profile = Profile(context);
            JObject resources = profile["Resource"] as JObject ?? new JObject();
            string name = resourceId.Substring(resourceId.IndexOf('.') + 1);
            int balance = (int?)resources[name] ?? 0;
            if (balance + delta < 0)
            {
                return false;
            }
            resources[name] = balance + delta;
            profile["Resource"] = resources;
            context.Player.SetRecord(ProfileId, profile);
            context.AddAction("Update.Resource", resourceId, new JObject { ["Delta"] = delta, ["Purpose"] = purpose });
            return true;
        }

        // Update.Card, Value {Lvl, Qty}: the card's whole progress record.
        public static void SetCard(CommandContext context, string cardId, int level, int quantity)
        {
            var card = new JObject { ["Lvl"] = level, ["Qty"] = quantity };
            context.Player.SetRecord(cardId, card);
            context.AddAction("Update.Card", cardId, card);
        }

        // Adds copies of a card: a card not held yet comes at level 1.
        public static void AddCards(CommandContext context, string cardId, int quantity)
        {
            JToken card = context.Player.GetRecord(cardId);
            int level = (int?)card?["Lvl"] ?? 1;
            int held = (int?)card?["Qty"] ?? 0;
            SetCard(context, cardId, level, held + quantity);
        }

        // Update.Slot, Value the slot's whole record ({ChestId, ArrivalDate, Interval, Damaged,
        // DefenceLogs}); an emptied slot is {}.
        public static void SetSlot(CommandContext context, string slotId, JObject slot)
        {
            context.Player.SetRecord(slotId, slot);
            context.AddAction("Update.Slot", slotId, slot);
        }

        // Update.Exp, Value the exp gained. The stored level follows the client's ProfileData.AddExp:
        // at most one level per gain, at the ReqExp of title data "PlayerLevel" ("Player.Level.N").
        public static void AddExp(CommandContext context, int exp)
        {
            JObject profile = Profile(context);
            int level = (int?)profile["Lvl"] ?? 1;
            int total = ((int?)profile["Exp"] ?? 0) + exp;
            int required = (int?)TitleData(context, "PlayerLevel")?["Player.Level." + level]?["ReqExp"] ?? 0;
            if (required > 0 && total >= required)
            {
                level++;
                total -= required;
            }
            profile["Lvl"] = level;
            profile["Exp"] = total;
            context.Player.SetRecord(ProfileId, profile);
            context.AddAction("Update.Exp", "Point.Exp", exp);
        }

        // A title data value as JSON, or null when the title has none.
        public static JObject TitleData(CommandContext context, string key)
        {
            string text;
            return context.Server.TitleData.TryGetValue(key, out text) ? JObject.Parse(text) : null;
        }

        static JObject Profile(CommandContext context)
        {
            return context.Player.GetRecord(ProfileId) as JObject ?? new JObject();
        }
    }
}
