// The game server stand-in: the shop table, title data "Shop" ({"ResetChestPrice": diamonds,
// "Shops": {"Shop.Gold": [{PackId, ItemId, PriceType, Price, Qty, Bonus, Flag}], ...}}), and the
// player's purchases since the shop last refreshed, kept in the player's internal data "Shop"
// ({RefreshTime, Purchased: {PackId: true}}). The shop refreshes every day at midnight UTC.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Shop
    {
        public static JObject Shops(CommandContext context)
        {
            return Actions.TitleData(context, "Shop")?["Shops"] as JObject ?? new JObject();
        }

        // The offer with the pack id, in the given shops only when some are named; null when none.
        public static JObject FindPack(CommandContext context, string packId, params string[] shopIds)
        {
            foreach (JProperty shop in Shops(context).Properties())
            {
                if (shopIds.Length > 0 && Array.IndexOf(shopIds, shop.Name) < 0)
                {
                    continue;
                }
                foreach (JObject pack in shop.Value)
                {
                    if ((string)pack["PackId"] == packId)
                    {
                        return pack;
                    }
                }
            }
            return null;
        }

        // The purchases of the day; a passed refresh time clears them and sets the next one.
        public static JObject Purchases(CommandContext context)
        {
            string text;
            JObject state = context.Player.InternalData.TryGetValue("Shop", out text) ? JObject.Parse(text) : new JObject();
            double now = Now();
            if (((double?)state["RefreshTime"] ?? 0) <= now)
            {
                DateTime midnight = DateTime.UtcNow.Date.AddDays(1);
                state["RefreshTime"] = (midnight - Epoch).TotalMilliseconds;
                state["Purchased"] = new JObject();
                Save(context, state);
            }
            return state;
        }

        public static bool IsPurchased(CommandContext context, string packId)
        {
            return (bool?)Purchases(context)["Purchased"][packId] ?? false;
        }

        public static void SetPurchased(CommandContext context, string packId, bool purchased)
        {
            JObject state = Purchases(context);
            JObject bought = (JObject)state["Purchased"];
            if (purchased)
            {
                bought[packId] = true;
            }
            else
            {
                bought.Remove(packId);
            }
            Save(context, state);
        }

        // Takes the pack's price in its resource. A cash pack is paid at the store, not here; a
        // price the player can't pay fails the command and changes nothing.
        public static bool Pay(CommandContext context, JObject pack, string purpose)
        {
            string priceType = (string)pack["PriceType"];
            int price = (int)Math.Ceiling((double?)pack["Price"] ?? 0);
            if (priceType == "Cash")
            {
                context.Fail("shop.iap.unpaid");
                return false;
            }
            if (price > 0 && !Actions.ChangeResource(context, priceType, -price, purpose))
            {
                context.Fail("common.not_enough_" + priceType.Substring(priceType.IndexOf('.') + 1).ToLowerInvariant());
                return false;
            }
            return true;
        }

        // The reply's Data: what the purchase gave.
        public static void Reply(CommandContext context, JArray items)
        {
            context.Data = new JObject { ["Items"] = items };
        }

        public static double Now()
        {
            return (DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        static void Save(CommandContext context, JObject state)
        {
            context.Player.InternalData["Shop"] = state.ToString(Formatting.None);
        }
    }
}
