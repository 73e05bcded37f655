// The game server stand-in: "Cmd.Campaign.End" (Target: the stage id, Result, AtkCasualties: the
// share of the player's army lost, 0 to 1) scores the battle in stars from the survivors: a loss 0,
// a win 3 below a third lost, 2 below two thirds, else 1. The stage keeps its best score in the
// "Campaign" catalog ({Score, Reward3StarClaimed}), sent back as Update.Campaign. A win gives the
// stage's Reward and Exp of title data "Campaign" (stage id -> {Exp, Reward: [{Id, Qty}]}). The
// reply's Data is {Score, Reward}.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class CampaignEnd : Command
    {
        public override string Name { get { return "Cmd.Campaign.End"; } }

        public override void Run(CommandContext context)
        {
            JObject stage = Stage(context);
            if (stage == null)
            {
                context.Fail("Campaign.End needs a campaign stage Target");
                return;
            }
            string target = context.Param("Target");

            bool win;
            bool.TryParse(context.Param("Result"), out win);
            float casualties;
            float.TryParse(context.Param("AtkCasualties"), NumberStyles.Float, CultureInfo.InvariantCulture, out casualties);
            int score = !win ? 0 : casualties < 1f / 3 ? 3 : casualties < 2f / 3 ? 2 : 1;

            JObject progress = context.Player.GetRecord(target) as JObject ?? new JObject { ["Score"] = 0, ["Reward3StarClaimed"] = false };
            if (score > (int)progress["Score"])
            {
                progress["Score"] = score;
                context.Player.SetRecord(target, progress);
            }
            context.AddAction("Update.Campaign", target, progress);

            var rewards = new JArray();
            if (win)
            {
                foreach (JToken item in stage["Reward"] as JArray ?? new JArray())
                {
                    string id = (string)item["Id"];
                    int qty = (int)item["Qty"];
                    if (id.StartsWith("Resource."))
                    {
                        Actions.ChangeResource(context, id, qty, Name);
                    }
                    else if (id.StartsWith("Card."))
                    {
                        Actions.AddCards(context, id, qty);
                    }
                    rewards.Add(new JObject { ["Id"] = id, ["Qty"] = qty });
                }
                Actions.AddExp(context, (int?)stage["Exp"] ?? 0);
            }
            context.Data = new JObject { ["Score"] = score, ["Reward"] = rewards };
        }

        // The Target's stage in title data "Campaign", or null.
        public static JObject Stage(CommandContext context)
        {
            string target = context.Param("Target");
            return target == null ? null : Actions.TitleData(context, "Campaign")?[target] as JObject;
        }
    }
}
