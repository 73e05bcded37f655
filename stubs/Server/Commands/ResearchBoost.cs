// The game server stand-in: "Cmd.Research.Boost" (SlotId, BoostType "Diamond") ends a running
// research now for the diamonds its time left is worth, priced as the client's
// Converter.TimeToDiamond shows it, or free after a rewarded video (BoostType "Video"); the claim
// (Cmd.Research.End) follows.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ResearchBoost : Command
    {
        public override string Name { get { return "Cmd.Research.Boost"; } }

        public override void Run(CommandContext context)
        {
            string slotId = context.Param("SlotId");
            JObject slot = slotId == null ? null : context.Player.GetRecord(slotId) as JObject;
            if (slot == null || (string)slot["Status"] != "Upgrading")
            {
                context.Fail("No research in slot " + slotId);
                return;
            }
            bool video = context.Param("BoostType") == "Video";
            if (context.Param("BoostType") != "Diamond" && !video)
            {
                context.Fail("Unknown boost " + context.Param("BoostType"));
                return;
            }

            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            int price = TimeToDiamond((long)slot["EndDate"] - now);
            if (!video && price > 0 && !Actions.ChangeResource(context, "Resource.Diamond", -price, Name))
            {
                context.Fail("Not enough diamonds");
                return;
            }
            slot["EndDate"] = now;
            context.Player.SetRecord(slotId, slot);
            context.AddAction("Update.Research", slotId, slot);
        }

        // 25.18375 x hours^0.7513 diamonds, any fraction rounded up; nothing once the time is up.
        static int TimeToDiamond(long milliseconds)
        {
            if (milliseconds <= 0)
            {
                return 0;
            }
            double diamonds = 25.18375 * Math.Pow(milliseconds / 3600000.0, 0.7513);
            return (int)Math.Ceiling(diamonds);
        }
    }
}
