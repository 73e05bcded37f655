// The game server stand-in: "Cmd.Tutorial.Get" answers the player's tutorial step as Data.Id.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class TutorialGet : Command
    {
        public override string Name { get { return "Cmd.Tutorial.Get"; } }

        public override void Run(CommandContext context)
        {
            string id;
            context.Player.InternalData.TryGetValue("Tutorial", out id);
            context.Data = new JObject { ["Id"] = id };
        }
    }
}
