// The game server stand-in: "Cmd.Shop.BuyGold" (PackId: a pack of "Shop.Gold") takes its price
// and gives its gold with its bonus.
namespace Server
{
    public class ShopBuyGold : Command
    {
        public override string Name { get { return "Cmd.Shop.BuyGold"; } }

        public override void Run(CommandContext context)
        {
            var pack = Shop.FindPack(context, context.Param("PackId"), "Shop.Gold");
            if (pack == null)
            {
                context.Fail("No gold pack " + context.Param("PackId"));
                return;
            }
            if (!Shop.Pay(context, pack, Name))
            {
                return;
            }
            int gold = ((int?)pack["Qty"] ?? 0) + ((int?)pack["Bonus"] ?? 0);
            var items = new Newtonsoft.Json.Linq.JArray { Chests.Item((string)pack["ItemId"], gold) };
            Chests.Give(context, items, Name);
            Shop.Reply(context, items);
        }
    }
}
