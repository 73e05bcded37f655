// The game server stand-in: "Cmd.Card.Upgrade" (Id: the card id) raises the card one level for the
// cards and gold of title data "CardUpgrade" at "CardUpgrade.<Rarity>.<Level>" (the level it leads
// to, the card's rarity from title data "Cards"), the keys of the client's CardUpgradeData_Container,
// and grants its exp. Gold the player lacks is paid in diamonds, priced as the client's
// Converter.GoldToDiamond shows it.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class CardUpgrade : Command
    {
        static readonly float[] GoldSteps = { 0, 10, 100, 1000, 10000, 100000, 1000000 };
        static readonly float[] DiamondSteps = { 0, 3.4f, 8.5f, 60, 500, 4500, 45000 };

        public override string Name { get { return "Cmd.Card.Upgrade"; } }

        public override void Run(CommandContext context)
        {
            string id = context.Param("Id");
            JToken card = id == null ? null : context.Player.GetRecord(id);
            string rarity = id == null ? null : (string)Actions.TitleData(context, "Cards")?[id]?["Rarity"];
            if (card == null || rarity == null)
            {
                context.Fail("No card " + id);
                return;
            }

            int level = (int?)card["Lvl"] ?? 0;
            int quantity = (int?)card["Qty"] ?? 0;
            JToken next = Actions.TitleData(context, "CardUpgrade")?["CardUpgrade." + rarity + "." + (level + 1)];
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
            if (!Pay(context, (int)next["GoldCost"]))
            {
                context.Fail("Not enough gold");
                return;
            }
            Actions.SetCard(context, id, level + 1, quantity - cardReq);
            Actions.AddExp(context, (int)next["ExpGain"]);
        }

        // Spends the cost in gold, or all the gold and the diamonds the rest is worth; false, with
        // nothing spent, when the diamonds don't cover it either.
        bool Pay(CommandContext context, int cost)
        {
            int gold = (int?)context.Player.GetRecord("Profile.Default")?["Resource"]?["Gold"] ?? 0;
            if (gold >= cost)
            {
                return Actions.ChangeResource(context, "Resource.Gold", -cost, Name);
            }
            int diamonds = (int?)context.Player.GetRecord("Profile.Default")?["Resource"]?["Diamond"] ?? 0;
            int price = GoldToDiamond(cost - gold);
            if (diamonds < price)
            {
                return false;
            }
            if (gold > 0)
            {
                Actions.ChangeResource(context, "Resource.Gold", -gold, Name);
            }
            return Actions.ChangeResource(context, "Resource.Diamond", -price, Name);
        }

        // Linear between the steps, any fraction rounded up: 50 gold costs 6 diamonds; above the
        // last step the price stays at 45000.
        static int GoldToDiamond(int gold)
        {
            int i = 0;
            while (i < GoldSteps.Length && gold > GoldSteps[i])
            {
                i++;
            }
            if (i == 0 || i >= GoldSteps.Length)
            {
                return (int)Math.Ceiling(DiamondSteps[Math.Min(i, DiamondSteps.Length - 1)]);
            }
            float part = (gold - GoldSteps[i - 1]) / (GoldSteps[i] - GoldSteps[i - 1]);
            return (int)Math.Ceiling(part * (DiamondSteps[i] - DiamondSteps[i - 1]) + DiamondSteps[i - 1]);
        }
    }
}
