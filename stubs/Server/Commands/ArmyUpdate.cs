// The game server stand-in: "Cmd.Army.Update" stores an army setup (Id "Army.*", ArmyData JSON)
// in the player's "Army" catalog and sends it back as Update.Army.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ArmyUpdate : Command
    {
        public override string Name { get { return "Cmd.Army.Update"; } }

        public override void Run(CommandContext context)
        {
            string id = context.Param("Id");
            string armyText = context.Param("ArmyData");
            if (id == null || Account.CatalogOf(id) != "Army" || string.IsNullOrEmpty(armyText))
            {
                context.Fail("Army.Update needs an army Id and ArmyData");
                return;
            }

            JObject army;
            try
            {
                army = JObject.Parse(armyText);
            }
            catch (JsonReaderException)
            {
                context.Fail("ArmyData is no JSON object");
                return;
            }
            context.Player.SetRecord(id, army);
            context.AddAction("Update.Army", id, army);
        }
    }
}
