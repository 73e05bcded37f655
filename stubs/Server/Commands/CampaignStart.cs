// The game server stand-in: "Cmd.Campaign.Start" (Target: the stage id "Campaign.<chapter>.<index>")
// opens a campaign battle on a stage of title data "Campaign"; it changes nothing stored.
namespace Server
{
    public class CampaignStart : Command
    {
        public override string Name { get { return "Cmd.Campaign.Start"; } }

        public override void Run(CommandContext context)
        {
            if (CampaignEnd.Stage(context) == null)
            {
                context.Fail("Campaign.Start needs a campaign stage Target");
            }
        }
    }
}
