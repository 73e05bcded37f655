// The game server stand-in: "Cmd.Training.End" (Target: the mission id, Result, AtkCasualties: the
// share of the player's army lost, 0 to 1) scores the battle in crowns: a loss 0, a win 3 below a
// third lost, 2 below two thirds, else 1. The mission keeps its best score in the "Training" catalog
// ({Score}), sent back as Update.Training. A win gives the mission's Reward of title data "Training"
// (mission id -> {Reward: [{Id, Qty}]}); the reply's Data is {Score, Reward}.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class TrainingEnd : Command
    {
        public override string Name { get { return "Cmd.Training.End"; } }

        public override void Run(CommandContext context)
        {
            string target = context.Param("Target");
            if (target == null || Account.CatalogOf(target) != "Training")
            {
                context.Fail("Training.End needs a training Target");
                return;
            }

            bool win;
            bool.TryParse(context.Param("Result"), out win);
            float casualties;
            float.TryParse(context.Param("AtkCasualties"), NumberStyles.Float, CultureInfo.InvariantCulture, out casualties);
            int score = !win ? 0 : casualties < 1f / 3 ? 3 : casualties < 2f / 3 ? 2 : 1;

            int best = (int?)context.Player.GetRecord(target)?["Score"] ?? 0;
            if (score > best)
            {
                best = score;
                context.Player.SetRecord(target, new JObject { ["Score"] = best });
            }
            context.AddAction("Update.Training", target, best);
            JToken reward = win ? Actions.TitleData(context, "Training")?[target]?["Reward"] : null;
            context.Data = new JObject { ["Score"] = score, ["Reward"] = BattleScore.GrantRewards(context, reward, Name) };
        }
    }
}
