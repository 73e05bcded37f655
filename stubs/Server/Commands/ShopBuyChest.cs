// The game server stand-in: "Cmd.Shop.BuyChest" (PackId: a pack of "Shop.Chest", or a chest of
// "Shop.Daily", which sells once a day) takes its price and gives what the chest rolls.
namespace Server
{
    public class ShopBuyChest : Command
    {
        public override string Name { get { return "Cmd.Shop.BuyChest"; } }

        public override void Run(CommandContext context)
        {
            string packId = context.Param("PackId");
            var pack = Shop.FindPack(context, packId, "Shop.Chest", "Shop.Daily");
            if (pack == null || (string)pack["Flag"] != "Chest")
            {
                context.Fail("No chest pack " + packId);
                return;
            }
            bool daily = Shop.FindPack(context, packId, "Shop.Daily") != null;
            if (daily && Shop.IsPurchased(context, packId))
            {
                context.Fail("shop.format.price_purchased");
                return;
            }
            var items = Chests.Roll(context, (string)pack["ItemId"]);
            if (items == null)
            {
                context.Fail("No chest " + pack["ItemId"]);
                return;
            }
            if (!Shop.Pay(context, pack, Name))
            {
                return;
            }
            Chests.Give(context, items, Name);
            if (daily)
            {
                Shop.SetPurchased(context, packId, true);
            }
            Shop.Reply(context, items);
        }
    }
}
