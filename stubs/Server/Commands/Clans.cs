// The game server stand-in: what the clan commands share. A clan lives in the Firebase tree under
// Clans/Info/<clanId> ({Name, Descriptions, Type, GloryReq, IconCode, Location, Score, Members:
// {<playerId>: {Name, Role, Donated, GloryPoint}}}, Score being its members' glory), its chat
// under Clans/Chat/<clanId> and its card requests under Clans/CardRequest/<clanId>. The player's
// clan id is the profile's "ClanId", sent back as Update.ClanId.
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Clans
    {
        // The client's Configs.MaxClanMember.
        public const int MaxMembers = 50;

        const string ProfileId = "Profile.Default";

        public static string InfoPath(string clanId)
        {
            return "Clans/Info/" + clanId;
        }

        // The clan's record, or null when there is none (or no id).
        public static JObject Get(CommandContext context, string clanId)
        {
            return string.IsNullOrEmpty(clanId) ? null : context.Server.Database.Get(InfoPath(clanId)) as JObject;
        }

        public static void Set(CommandContext context, string clanId, JObject clan)
        {
            context.Server.Database.Set(InfoPath(clanId), clan);
        }

        public static string ClanIdOf(Account player)
        {
            return (string)player.GetRecord(ProfileId)?["ClanId"] ?? string.Empty;
        }

        public static void SetClanId(CommandContext context, string clanId)
        {
            JObject profile = context.Player.GetRecord(ProfileId) as JObject ?? new JObject();
            profile["ClanId"] = clanId;
            context.Player.SetRecord(ProfileId, profile);
            context.AddAction("Update.ClanId", "ClanId", clanId);
        }

        public static string NameOf(Account player)
        {
            return (string)player.GetRecord(ProfileId)?["Name"] ?? player.DisplayName ?? string.Empty;
        }

        public static int GloryOf(Account player)
        {
            int glory;
            if (player.Statistics.TryGetValue("GloryPoint", out glory))
            {
                return glory;
            }
            return (int?)player.GetRecord(ProfileId)?["Gp"] ?? 0;
        }

        public static JObject NewMember(Account player, string role)
        {
            return new JObject
            {
                ["Name"] = NameOf(player),
                ["Role"] = role,
                ["Donated"] = 0,
                ["GloryPoint"] = GloryOf(player)
            };
        }

        public static JObject Members(JObject clan)
        {
            JObject members = clan["Members"] as JObject;
            if (members == null)
            {
                members = new JObject();
                clan["Members"] = members;
            }
            return members;
        }

        public static void UpdateScore(JObject clan)
        {
            int score = 0;
            foreach (JProperty member in Members(clan).Properties())
            {
                score += (int?)member.Value["GloryPoint"] ?? 0;
            }
            clan["Score"] = score;
        }

        public static int ParseInt(string text)
        {
            int value;
            int.TryParse(text, out value);
            return value;
        }
    }
}
