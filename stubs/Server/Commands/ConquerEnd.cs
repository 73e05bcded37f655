// The game server stand-in: "Cmd.Conquer.End" (Target: the stage, Result, TurnCount,
// AtkCasualties) scores the battle (BattleScore); a win stores the score on the stage, sent back
// as Update.ConquerProgress, and grants the stage's Rewards. The reply's Data is {Score, Reward,
// WinScore, TimeScore, CasualtiesScore}.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ConquerEnd : Command
    {
        public override string Name { get { return "Cmd.Conquer.End"; } }

        public override void Run(CommandContext context)
        {
            string target = context.Param("Target");
            var stage = target == null ? null : context.Player.GetRecord(target) as JObject;
            if (stage == null || Account.CatalogOf(target) != "Conquer")
            {
                context.Fail("Conquer.End needs a stage of the conquer map");
                return;
            }

            JObject data = BattleScore.Of(context, stage);
            var rewards = new JArray();
            if ((int)data["Score"] > 0 && ((int?)stage["Score"] ?? 0) == 0)
            {
                stage["Score"] = data["Score"];
                context.Player.SetRecord(target, stage);
                context.AddAction("Update.ConquerProgress", target, stage);
                rewards = BattleScore.GrantRewards(context, stage["Rewards"], Name);
            }
            data["Reward"] = rewards;
            context.Data = data;
        }
    }
}
