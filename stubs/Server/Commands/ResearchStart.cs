// The game server stand-in: "Cmd.Research.Start" (TechId) researches the tech's next level in a
// free research slot ("Slot.Research.*"): it takes the gold of title data "ResearchUpgrade" at that
// level and keeps the slot Upgrading until the level's Time (ms) has passed.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ResearchStart : Command
    {
        public override string Name { get { return "Cmd.Research.Start"; } }

        public override void Run(CommandContext context)
        {
            string techId = context.Param("TechId");
            if (techId == null || Account.CatalogOf(techId) != "Tech")
            {
                context.Fail("Research.Start needs a TechId");
                return;
            }

            int level = (int?)context.Player.GetRecord(techId)?["Level"] ?? 0;
            JToken next = Actions.TitleData(context, "ResearchUpgrade")?[(level + 1).ToString()];
            if (next == null)
            {
                context.Fail("Tech at max level");
                return;
            }
            int playerLevel = (int?)context.Player.GetRecord("Profile.Default")?["Lvl"] ?? 1;
            if (playerLevel < (int)next["LevelReq"])
            {
                context.Fail("Player level too low");
                return;
            }

            string slotId = null;
            foreach (JProperty slot in context.Player.GetCatalog("Slot").Properties())
            {
                if (!slot.Name.StartsWith("Slot.Research."))
                {
                    continue;
                }
                string status = (string)slot.Value["Status"];
                if (status == "Upgrading" && (string)slot.Value["TechId"] == techId)
                {
                    context.Fail("Tech already researching");
                    return;
                }
                if (status == "Available" && slotId == null)
                {
                    slotId = slot.Name;
                }
            }
            if (slotId == null)
            {
                context.Fail("No free research slot");
                return;
            }

            if (!Actions.ChangeResource(context, "Resource.Gold", -(int)next["Cost"], Name))
            {
                context.Fail("Not enough gold");
                return;
            }
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            var upgrading = new JObject { ["Status"] = "Upgrading", ["TechId"] = techId, ["EndDate"] = now + (long)next["Time"] };
            context.Player.SetRecord(slotId, upgrading);
            context.AddAction("Update.Research", slotId, upgrading);
        }
    }
}
