// The game server stand-in: "Cmd.Conquer.Start" (Target: a stage of the player's conquer map,
// AtkArmy) opens a battle on a stage not yet liberated; it changes nothing stored.
namespace Server
{
    public class ConquerStart : Command
    {
        public override string Name { get { return "Cmd.Conquer.Start"; } }

        public override void Run(CommandContext context)
        {
            string target = context.Param("Target");
            var stage = target == null ? null : context.Player.GetRecord(target);
            if (stage == null || Account.CatalogOf(target) != "Conquer")
            {
                context.Fail("Conquer.Start needs a stage of the conquer map");
            }
            else if (((int?)stage["Score"] ?? 0) > 0)
            {
                context.Fail("Stage already liberated");
            }
        }
    }
}
