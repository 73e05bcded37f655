// The game server stand-in: "Cmd.Raid.Start" (Target: the scouted opponent, AtkArmy) opens the raid
// of the last Cmd.Raid.Scout: its battle log goes to BattleLog/<LogId> (the UTC date, as
// "2024-05-01T10:00:00Z": ScoutData, both armies, an empty Result) and to both sides' PlayerLog
// lists as "Unresolved" until Cmd.Raid.End, or Cmd.Raid.Resolve five minutes later.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class RaidStart : Command
    {
        public override string Name { get { return "Cmd.Raid.Start"; } }

        public override void Run(CommandContext context)
        {
            JObject raid = Raid(context.Player);
            string target = context.Param("Target");
            if (raid == null || target == null || (string)raid["Target"] != target)
            {
                context.Fail("No scouted opponent " + target);
                return;
            }
            Account defender = context.Server.FindById(target);
            string attackerId = context.Player.PlayFabId;
            string logId = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            string army = context.Param("AtkArmy");

            Database database = context.Server.Database;
            database.Set("BattleLog/" + logId, new JObject
            {
                ["ScoutData"] = raid["ScoutData"],
                ["Result"] = new JObject { ["ReplayId"] = "" },
                ["AttackArmy"] = string.IsNullOrEmpty(army) ? new JObject() : JObject.Parse(army),
                ["DefenceArmy"] = defender?.GetRecord("Army.Defence") ?? new JObject()
            });
            var meta = new JObject { ["Status"] = "Unresolved", ["ModifiedDate"] = logId };
            database.Set("PlayerLog/" + attackerId + "/Attack/" + logId, meta);
            database.Set("PlayerLog/" + target + "/Defence/" + logId, meta.DeepClone());

            raid["LogId"] = logId;
            context.Player.InternalData[RaidScout.RaidKey] = raid.ToString(Formatting.None);
        }

        // The player's raid in progress: the scout, and the log once started (its id kept as text,
        // not read as a date).
        public static JObject Raid(Account player)
        {
            string text;
            if (!player.InternalData.TryGetValue(RaidScout.RaidKey, out text))
            {
                return null;
            }
            var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }
    }
}
