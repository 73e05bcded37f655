// The game server stand-in: "Cmd.Shop.ClaimFreeGift" (PackId: the chest of "Shop.Free") gives what
// the free chest rolls, once until the shop refreshes.
namespace Server
{
    public class ShopClaimFreeGift : Command
    {
        public override string Name { get { return "Cmd.Shop.ClaimFreeGift"; } }

        public override void Run(CommandContext context)
        {
            string packId = context.Param("PackId");
            var pack = Shop.FindPack(context, packId, "Shop.Free");
            if (pack == null)
            {
                context.Fail("No free gift " + packId);
                return;
            }
            if (Shop.IsPurchased(context, packId))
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
            Chests.Give(context, items, Name);
            Shop.SetPurchased(context, packId, true);
            Shop.Reply(context, items);
        }
    }
}
