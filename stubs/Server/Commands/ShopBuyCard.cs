// The game server stand-in: "Cmd.Shop.BuyCard" (PackId: a card of "Shop.Daily") takes its price
// once a day and adds its copies of the card.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ShopBuyCard : Command
    {
        public override string Name { get { return "Cmd.Shop.BuyCard"; } }

        public override void Run(CommandContext context)
        {
            string packId = context.Param("PackId");
            var pack = Shop.FindPack(context, packId, "Shop.Daily");
            if (pack == null || (string)pack["Flag"] != "Card")
            {
                context.Fail("No card pack " + packId);
                return;
            }
            if (Shop.IsPurchased(context, packId))
            {
                context.Fail("shop.format.price_purchased");
                return;
            }
            if (!Shop.Pay(context, pack, Name))
            {
                return;
            }
            var items = new JArray { Chests.Item((string)pack["ItemId"], (int?)pack["Qty"] ?? 1) };
            Chests.Give(context, items, Name);
            Shop.SetPurchased(context, packId, true);
            Shop.Reply(context, items);
        }
    }
}
