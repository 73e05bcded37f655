// The game server stand-in: "Cmd.BattleEvent.End" (Target: the stage, Result, TurnCount,
// AtkCasualties) scores the battle (BattleScore) and grants the stage's Reward on a win. The stage
// keeps the player's best score in the "BattleEvent" catalog ({Score}), sent back as
// Update.Training. The reply's Data is {Score, Reward, WinScore, TimeScore, CasualtiesScore}.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class BattleEventEnd : Command
    {
        public override string Name { get { return "Cmd.BattleEvent.End"; } }

        public override void Run(CommandContext context)
        {
            string target = context.Param("Target");
            JToken stage = BattleEventStart.Stage(context, target);
            if (stage == null)
            {
                context.Fail("BattleEvent.End needs a stage of the battle event");
                return;
            }

            JObject data = BattleScore.Of(context, stage);
            int score = (int)data["Score"];
            int best = (int?)context.Player.GetRecord(target)?["Score"] ?? 0;
            if (score > best)
            {
                best = score;
                context.Player.SetRecord(target, new JObject { ["Score"] = best });
            }
            context.AddAction("Update.Training", target, best);
            data["Reward"] = score > 0 ? BattleScore.GrantRewards(context, stage["Reward"], Name) : new JArray();
            context.Data = data;
        }
    }
}
