// The game server stand-in: "Cmd.Shop.ResetChest" makes the free chests claimed today claimable
// again for the shop table's ResetChestPrice in diamonds.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ShopResetChest : Command
    {
        public override string Name { get { return "Cmd.Shop.ResetChest"; } }

        public override void Run(CommandContext context)
        {
            var claimed = new JArray();
            foreach (JObject pack in Shop.Shops(context)["Shop.Free"] ?? new JArray())
            {
                string packId = (string)pack["PackId"];
                if (Shop.IsPurchased(context, packId))
                {
                    claimed.Add(packId);
                }
            }
            if (claimed.Count == 0)
            {
                context.Fail("No free chest to reset");
                return;
            }
            int price = (int?)Actions.TitleData(context, "Shop")?["ResetChestPrice"] ?? 0;
            if (price > 0 && !Actions.ChangeResource(context, "Resource.Diamond", -price, Name))
            {
                context.Fail("common.not_enough_diamond");
                return;
            }
            foreach (JToken packId in claimed)
            {
                Shop.SetPurchased(context, (string)packId, false);
            }
            Shop.Reply(context, new JArray());
        }
    }
}
