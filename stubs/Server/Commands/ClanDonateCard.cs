// The game server stand-in: "Cmd.Clan.DonateCard" (CardId, RequestId, TargetId: the requester,
// Count) settles donations the player already wrote under a request of the clan: the player's
// card count goes down by Count (Update.Card), gold and exp go up by the reward of the card's
// rarity, per card, from title data "ClanDonation" ({Reward: {rarity: {Gold, Exp}}}); the
// requester's card count goes up and the player's Donated in the clan grows.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanDonateCard : Command
    {
        public override string Name { get { return "Cmd.Clan.DonateCard"; } }

        public override void Run(CommandContext context)
        {
            string clanId = Clans.ClanIdOf(context.Player);
            string cardId = context.Param("CardId");
            int count = Clans.ParseInt(context.Param("Count"));
            JObject settings = Actions.TitleData(context, "ClanDonation") ?? new JObject();
            string rarity = (string)settings["Rarity"]?[cardId ?? string.Empty];
            JToken request = clanId.Length == 0 ? null
                : context.Server.Database.Get("Clans/CardRequest/" + clanId + "/" + context.Param("RequestId"));
            Account target = context.Server.FindById(context.Param("TargetId"));
            JToken card = cardId == null ? null : context.Player.GetRecord(cardId);
            if (request == null || (string)request["Content"]?["CardId"] != cardId || rarity == null
                || target == null || target == context.Player || count <= 0)
            {
                context.Fail("No such request to donate to");
                return;
            }
            int quantity = (int?)card?["Qty"] ?? 0;
            if (quantity < count)
            {
                context.Fail("Not enough cards");
                return;
            }

            Actions.SetCard(context, cardId, (int?)card["Lvl"] ?? 1, quantity - count);
            JToken reward = settings["Reward"]?[rarity];
            int gold = ((int?)reward?["Gold"] ?? 0) * count;
            int exp = ((int?)reward?["Exp"] ?? 0) * count;
            if (gold > 0)
            {
                Actions.ChangeResource(context, "Resource.Gold", gold, Name);
            }
            if (exp > 0)
            {
                Actions.AddExp(context, exp);
            }

            JObject targetCard = target.GetRecord(cardId) as JObject ?? new JObject { ["Lvl"] = 1, ["Qty"] = 0 };
            targetCard["Qty"] = ((int?)targetCard["Qty"] ?? 0) + count;
            target.SetRecord(cardId, targetCard);

            JObject clan = Clans.Get(context, clanId);
            JToken member = clan == null ? null : Clans.Members(clan)[context.Player.PlayFabId];
            if (member != null)
            {
                member["Donated"] = ((int?)member["Donated"] ?? 0) + count;
                Clans.Set(context, clanId, clan);
            }
        }
    }
}
