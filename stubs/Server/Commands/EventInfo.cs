// The game server stand-in: "Cmd.Event.Info" answers the game events of title data
// "GameEventData" as Data, each under its key ({Type, StartDate, Duration, Meta}).
using Newtonsoft.Json.Linq;

namespace Server
{
    public class EventInfo : Command
    {
        public override string Name { get { return "Cmd.Event.Info"; } }

        public override void Run(CommandContext context)
        {
            context.Data = Actions.TitleData(context, "GameEventData") ?? new JObject();
        }
    }
}
