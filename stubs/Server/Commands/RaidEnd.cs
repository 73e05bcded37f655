// The game server stand-in: "Cmd.Raid.End" (Result, AtkCasualties, DefCasualties: 0 to 1, ReplayId)
// ends the raid that Cmd.Raid.Start opened, from its scouted stakes: a win takes the scout's gold
// from the defender to the attacker and WinGp of glory, a loss gives LoseGp of glory to the
// defender. The log's Result gets the score (crowns as in training: a loss 0, a win 3 below a third
// lost, 2 below two thirds, else 1), the casualties, the glory deltas and the replay's name, and
// both sides' entries become "Resolved". The reply's Data is {Score, Reward: [the gold won]}.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class RaidEnd : Command
    {
        public override string Name { get { return "Cmd.Raid.End"; } }

        public override void Run(CommandContext context)
        {
            JObject raid = RaidStart.Raid(context.Player);
            string logId = (string)raid?["LogId"];
            Database database = context.Server.Database;
            string attackerId = context.Player.PlayFabId;
            string attackPath = "PlayerLog/" + attackerId + "/Attack/" + logId;
            if (logId == null || (string)database.Get(attackPath)?["Status"] != "Unresolved")
            {
                context.Fail("No raid running");
                return;
            }
            context.Player.InternalData.Remove(RaidScout.RaidKey);

            bool win;
            bool.TryParse(context.Param("Result"), out win);
            float atkCasualties = Rate(context.Param("AtkCasualties"));
            JObject scout = (JObject)raid["ScoutData"];
            string defenderId = (string)raid["Target"];
            int gp = win ? (int)scout["WinGp"] : -(int)scout["LoseGp"];
            int score = !win ? 0 : atkCasualties < 1f / 3 ? 3 : atkCasualties < 2f / 3 ? 2 : 1;

            var rewards = new JArray();
            if (win)
            {
                int gold = TakeGold(context.Server.FindById(defenderId), (int?)scout["Resource"]?["Gold"] ?? 0);
                Actions.ChangeResource(context, "Resource.Gold", gold, Name);
                rewards.Add(new JObject { ["Id"] = "Resource.Gold", ["Qty"] = gold });
            }
            context.AddAction("Update.Glory", "Point.Glory", RaidResolve.AddGlory(context, attackerId, gp));
            RaidResolve.AddGlory(context, defenderId, -gp);

            database.Set("BattleLog/" + logId + "/Result", new JObject
            {
                ["Score"] = score,
                ["AtkCasualties"] = atkCasualties,
                ["DefCasualties"] = Rate(context.Param("DefCasualties")),
                ["DeltaAtkGp"] = gp,
                ["DeltaDefGp"] = -gp,
                ["ReplayId"] = context.Param("ReplayId") ?? ""
            });
            var resolved = new JObject
            {
                ["Status"] = "Resolved",
                ["ModifiedDate"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)
            };
            database.Set(attackPath, resolved);
            database.Set("PlayerLog/" + defenderId + "/Defence/" + logId, resolved.DeepClone());
            context.Data = new JObject { ["Score"] = score, ["Reward"] = rewards };
        }

        static float Rate(string text)
        {
            float rate;
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out rate);
            return rate;
        }

        // Takes up to gold from the account's treasury; answers what was taken.
        static int TakeGold(Account account, int gold)
        {
            if (account == null)
            {
                return gold;
            }
            JObject profile = account.GetRecord("Profile.Default") as JObject ?? new JObject();
            JObject resources = profile["Resource"] as JObject ?? new JObject();
            int taken = Math.Min(gold, (int?)resources["Gold"] ?? 0);
            resources["Gold"] = ((int?)resources["Gold"] ?? 0) - taken;
            profile["Resource"] = resources;
            account.SetRecord("Profile.Default", profile);
            return taken;
        }
    }
}
