// The game server stand-in: "Cmd.Card.Upgrade" (Id: the card id) raises the card one level for the
// cards and gold of title data "CardUpgrade" at that level, and grants its exp.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class CardUpgrade : Command
    {
        public override string Name { get { return "Cmd.Card.Upgrade"; } }

        public override void Run(CommandContext context)
        {
            string id = context.Param("Id");
            JToken card = id == null ? null : context.Player.GetRecord(id);
            if (card == null)
            {
                context.Fail("No card " + id);
                return;
            }

            int level = (int?)card["Lvl"] ?? 0;
            int quantity = (int?)card["Qty"] ?? 0;
            JToken next = Actions.TitleData(context, "CardUpgrade")?[(level + 1).ToString()];
            if (next == null)
            {
                context.Fail("Card at max level");
                return;
            }
            int cardReq = (int)next["CardReq"];
            if (quantity < cardReq)
            {
                context.Fail("Not enough cards");
                return;
            }
            if (!Actions.ChangeResource(context, "Resource.Gold", -(int)next["GoldCost"], Name))
            {
                context.Fail("Not enough gold");
                return;
            }
            Actions.SetCard(context, id, level + 1, quantity - cardReq);
            Actions.AddExp(context, (int)next["ExpGain"]);
        }
    }
}
