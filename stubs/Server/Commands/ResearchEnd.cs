// The game server stand-in: "Cmd.Research.End" (SlotId) claims a research whose time has passed:
// the tech goes one level up, the slot is Available again, the player gets the level's ExpGain of
// title data "ResearchUpgrade", and Show.TechUpgrade (Id: the tech, Value: the slot) comes last.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ResearchEnd : Command
    {
        public override string Name { get { return "Cmd.Research.End"; } }

        public override void Run(CommandContext context)
        {
            string slotId = context.Param("SlotId");
            JToken slot = slotId == null ? null : context.Player.GetRecord(slotId);
            if (slot == null || (string)slot["Status"] != "Upgrading")
            {
                context.Fail("No research in slot " + slotId);
                return;
            }
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            if ((long)slot["EndDate"] > now)
            {
                context.Fail("Research not done yet");
                return;
            }

            string techId = (string)slot["TechId"];
            int level = ((int?)context.Player.GetRecord(techId)?["Level"] ?? 0) + 1;
            JToken upgrade = Actions.TitleData(context, "ResearchUpgrade")?[level.ToString()];

            var tech = new JObject { ["Level"] = level };
            context.Player.SetRecord(techId, tech);
            context.AddAction("Update.Tech", techId, tech);

            var available = new JObject { ["Status"] = "Available", ["TechId"] = string.Empty, ["EndDate"] = 0 };
            context.Player.SetRecord(slotId, available);
            context.AddAction("Update.Research", slotId, available);

            if (upgrade != null)
            {
                Actions.AddExp(context, (int)upgrade["ExpGain"]);
            }
            context.AddAction("Show.TechUpgrade", techId, slotId);
        }
    }
}
