// The game server stand-in: "Cmd.Raid.Resolve" (LogId) settles a raid left unfinished: once its log
// has stayed "Unresolved" five minutes past its ModifiedDate, it counts as the attacker's defeat.
// The attacker loses the log's LoseGp of glory and the defender gains it (the deltas go into the
// log's Result under BattleLog/<LogId>), and both sides' entries under PlayerLog/<id>/Attack and
// Defence become "Resolved" with a new ModifiedDate. Only the two sides may ask; a log already
// resolved answers success and changes nothing. The caller's new glory comes back as Update.Glory.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class RaidResolve : Command
    {
        const string Unresolved = "Unresolved";
        static readonly TimeSpan Delay = TimeSpan.FromMinutes(5);

        public override string Name { get { return "Cmd.Raid.Resolve"; } }

        public override void Run(CommandContext context)
        {
            string logId = context.Param("LogId");
            Database database = context.Server.Database;
            JObject log = string.IsNullOrEmpty(logId) ? null : database.Get("BattleLog/" + logId) as JObject;
            if (log == null)
            {
                context.Fail("No battle log " + logId);
                return;
            }

            string attackerId = (string)log["ScoutData"]?["Attack"]?["Id"];
            string defenderId = (string)log["ScoutData"]?["Defence"]?["Id"];
            string callerId = context.Player.PlayFabId;
            if (callerId != attackerId && callerId != defenderId)
            {
                context.Fail("The log is no battle of the player");
                return;
            }

            string attackPath = "PlayerLog/" + attackerId + "/Attack/" + logId;
            string defencePath = "PlayerLog/" + defenderId + "/Defence/" + logId;
            JObject meta = database.Get(callerId == attackerId ? attackPath : defencePath) as JObject;
            if (meta == null || (string)meta["Status"] != Unresolved)
            {
                return;
            }

            DateTime modified;
            DateTime now = DateTime.UtcNow;
            if (DateTime.TryParse((string)meta["ModifiedDate"], CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out modified) && now < modified + Delay)
            {
                context.Fail("The raid may still be running");
                return;
            }

            int gp = (int?)log["ScoutData"]?["LoseGp"] ?? 0;
            JObject result = log["Result"] as JObject ?? new JObject();
            result["Score"] = 0;
            result["DeltaAtkGp"] = -gp;
            result["DeltaDefGp"] = gp;
            database.Set("BattleLog/" + logId + "/Result", result);

            int attackerGp = AddGlory(context, attackerId, -gp);
            int defenderGp = AddGlory(context, defenderId, gp);

            var resolved = new JObject
            {
                ["Status"] = "Resolved",
                ["ModifiedDate"] = now.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)
            };
            database.Set(attackPath, resolved);
            database.Set(defencePath, resolved.DeepClone());

            context.AddAction("Update.Glory", "Point.Glory", callerId == attackerId ? attackerGp : defenderGp);
            context.Data = new JObject { ["Result"] = result };
        }

        // The account's glory after the change (never below 0), in its profile, its statistic and,
        // for a clan's member, its GloryPoint in the clan and so the clan's Score.
        internal static int AddGlory(CommandContext context, string playFabId, int delta)
        {
            Account account = context.Server.FindById(playFabId);
            if (account == null)
            {
                return 0;
            }
            JObject profile = account.GetRecord("Profile.Default") as JObject ?? new JObject();
            int glory = Math.Max(0, ((int?)profile["Gp"] ?? 0) + delta);
            profile["Gp"] = glory;
            account.SetRecord("Profile.Default", profile);
            account.Statistics["GloryPoint"] = glory;
            string clanId = Clans.ClanIdOf(account);
            JObject clan = Clans.Get(context, clanId);
            if (clan?["Members"]?[playFabId] is JObject member)
            {
                member["GloryPoint"] = glory;
                Clans.UpdateScore(clan);
                Clans.Set(context, clanId, clan);
            }
            return glory;
        }
    }
}
