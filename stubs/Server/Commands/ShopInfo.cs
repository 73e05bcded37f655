// The game server stand-in: "Cmd.Shop.Info" answers every shop of the shop table under its id
// ("Shop.Gold" ...): {Items: [{PackId, ItemId, PriceType, Price, Qty, Bonus, Flag, ShopType,
// Purchased}], RefreshTime}, the items bought since the last refresh marked Purchased.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ShopInfo : Command
    {
        public override string Name { get { return "Cmd.Shop.Info"; } }

        public override void Run(CommandContext context)
        {
            JObject purchases = Shop.Purchases(context);
            var data = new JObject();
            foreach (JProperty shop in Shop.Shops(context).Properties())
            {
                var items = new JArray();
                foreach (JObject pack in shop.Value)
                {
                    JObject item = (JObject)pack.DeepClone();
                    item["ShopType"] = ShopType(shop.Name);
                    item["Purchased"] = (bool?)purchases["Purchased"][(string)pack["PackId"]] ?? false;
                    items.Add(item);
                }
                data[shop.Name] = new JObject { ["Items"] = items, ["RefreshTime"] = purchases["RefreshTime"] };
            }
            context.Data = data;
        }

        // The client's ShopItemModel.ShopType of a shop id.
        static string ShopType(string shopId)
        {
            string type = shopId.Substring(shopId.IndexOf('.') + 1);
            return type == "Special" ? "SpecialDeal" : type;
        }
    }
}
