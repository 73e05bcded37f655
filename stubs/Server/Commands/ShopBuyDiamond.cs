// The game server stand-in: "Cmd.Shop.BuyDiamond" (PackId, Receipt) gives a cash pack that the
// store was paid for: the diamonds (with bonus) of a "Shop.Diamond" pack, or the items of a special
// deal's reward package (title data "RewardPackage": package id -> {Items: [{Id, Qty}]}), which
// sells once a day. Without a receipt nothing was paid and nothing is given.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ShopBuyDiamond : Command
    {
        public override string Name { get { return "Cmd.Shop.BuyDiamond"; } }

        public override void Run(CommandContext context)
        {
            string packId = context.Param("PackId");
            var pack = Shop.FindPack(context, packId, "Shop.Diamond", "Shop.Special");
            if (pack == null)
            {
                context.Fail("No cash pack " + packId);
                return;
            }
            if (string.IsNullOrEmpty(context.Param("Receipt")))
            {
                context.Fail("shop.iap.unpaid");
                return;
            }
            bool special = Shop.FindPack(context, packId, "Shop.Special") != null;
            if (special && Shop.IsPurchased(context, packId))
            {
                context.Fail("shop.format.price_purchased");
                return;
            }

            JArray items;
            if (special)
            {
                items = (JArray)(Actions.TitleData(context, "RewardPackage")?[(string)pack["ItemId"]]?["Items"] ?? new JArray()).DeepClone();
                Shop.SetPurchased(context, packId, true);
            }
            else
            {
                int diamonds = ((int?)pack["Qty"] ?? 0) + ((int?)pack["Bonus"] ?? 0);
                items = new JArray { Chests.Item((string)pack["ItemId"], diamonds) };
            }
            Chests.Give(context, items, Name);
            Shop.Reply(context, items);
        }
    }
}
