// The game server stand-in: what the clan boss commands share. The event is the title data
// "GameEventData" entry whose Meta.EventCode matches ({Type, StartDate, Duration, Meta: {EventCode,
// AllBossData: {stageId: {CharData, Hp}}, Reward: [{Id, Qty}]}}); the damage a clan dealt to a
// stage lives under Clans/Boss/<EventCode>/Data/<clanId>/<stageId> ({Damage}), each member's
// total under Clans/Boss/<EventCode>/Members/<clanId>/<playerId> ({Name, Damage}).
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class ClanBoss
    {
        // The running event with this code, or null (none, not started or over).
        public static JObject RunningEvent(CommandContext context, string eventCode)
        {
            JObject events = Actions.TitleData(context, "GameEventData") ?? new JObject();
            foreach (JProperty property in events.Properties())
            {
                JObject gameEvent = property.Value as JObject;
                if (gameEvent == null || (string)gameEvent["Meta"]?["EventCode"] != eventCode)
                {
                    continue;
                }
                DateTime start;
                DateTime.TryParse((string)gameEvent["StartDate"], System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out start);
                DateTime now = DateTime.UtcNow;
                if (now >= start && now < start.AddMilliseconds((double?)gameEvent["Duration"] ?? 0))
                {
                    return gameEvent;
                }
            }
            return null;
        }

        // Checks the player's clan, the event and the stage; Fail tells why when one is wrong.
        public static JObject Boss(CommandContext context)
        {
            string clanId = Clans.ClanIdOf(context.Player);
            if (clanId.Length == 0 || (context.Param("ClanId") ?? clanId) != clanId)
            {
                context.Fail("Not in that clan");
                return null;
            }
            JObject gameEvent = RunningEvent(context, context.Param("EventCode"));
            if (gameEvent == null)
            {
                context.Fail("The clan boss event is not running");
                return null;
            }
            JObject boss = gameEvent["Meta"]?["AllBossData"]?[context.Param("Target") ?? string.Empty] as JObject;
            if (boss == null)
            {
                context.Fail("No boss " + context.Param("Target"));
            }
            return boss;
        }
    }
}
