// The game server stand-in: "Cmd.BattleEvent.Start" (Target: a stage of title data "BattleEvent",
// AtkArmy) opens a battle on a stage whose ActiveDate has passed; it changes nothing stored.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class BattleEventStart : Command
    {
        public override string Name { get { return "Cmd.BattleEvent.Start"; } }

        public override void Run(CommandContext context)
        {
            JToken stage = Stage(context, context.Param("Target"));
            if (stage == null)
            {
                context.Fail("BattleEvent.Start needs a stage of the battle event");
            }
            else if ((DateTime?)stage["ActiveDate"] > DateTime.UtcNow)
            {
                context.Fail("Stage not open yet");
            }
        }

        // The stage of title data "BattleEvent" ({Data: [{StageId, ...}]}), or null.
        public static JToken Stage(CommandContext context, string stageId)
        {
            foreach (JToken stage in Actions.TitleData(context, "BattleEvent")?["Data"] as JArray ?? new JArray())
            {
                if ((string)stage["StageId"] == stageId && stageId != null)
                {
                    return stage;
                }
            }
            return null;
        }
    }
}
