// The game server stand-in: "Cmd.Training.Start" (Target: the mission id "Training.<group>.<index>")
// opens a training battle; it changes nothing stored.
namespace Server
{
    public class TrainingStart : Command
    {
        public override string Name { get { return "Cmd.Training.Start"; } }

        public override void Run(CommandContext context)
        {
            string target = context.Param("Target");
            if (target == null || Account.CatalogOf(target) != "Training")
            {
                context.Fail("Training.Start needs a training Target");
            }
        }
    }
}
