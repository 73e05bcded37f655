// The game server stand-in: "Cmd.Clan.Leave" (ClanId) takes the player out of the clan. A leader
// who leaves hands the lead to the most senior member left (the higher role, then more glory); the
// last one to leave ends the clan, its chat and its card requests. The player's clan id becomes ""
// (Update.ClanId).
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanLeave : Command
    {
        static readonly string[] Roles = { "Member", "Elder", "CoLeader", "Leader" };

        public override string Name { get { return "Cmd.Clan.Leave"; } }

        public override void Run(CommandContext context)
        {
            string clanId = Clans.ClanIdOf(context.Player);
            if (clanId.Length == 0 || (context.Param("ClanId") ?? clanId) != clanId)
            {
                context.Fail("Not in that clan");
                return;
            }

            JObject clan = Clans.Get(context, clanId);
            if (clan != null)
            {
                JObject members = Clans.Members(clan);
                string role = (string)members[context.Player.PlayFabId]?["Role"];
                members.Remove(context.Player.PlayFabId);
                if (members.Count == 0)
                {
                    context.Server.Database.Set(Clans.InfoPath(clanId), null);
                    context.Server.Database.Set("Clans/Chat/" + clanId, null);
                    context.Server.Database.Set("Clans/CardRequest/" + clanId, null);
                }
                else
                {
                    if (role == "Leader")
                    {
                        Successor(members)["Role"] = "Leader";
                    }
                    Clans.UpdateScore(clan);
                    Clans.Set(context, clanId, clan);
                }
            }
            Clans.SetClanId(context, string.Empty);
        }

        static JObject Successor(JObject members)
        {
            JObject best = null;
            foreach (JProperty member in members.Properties())
            {
                var candidate = (JObject)member.Value;
                if (best == null || Rank(candidate) > Rank(best)
                    || (Rank(candidate) == Rank(best) && (int?)candidate["GloryPoint"] > (int?)best["GloryPoint"]))
                {
                    best = candidate;
                }
            }
            return best;
        }

        static int Rank(JObject member)
        {
            return System.Array.IndexOf(Roles, (string)member["Role"]);
        }
    }
}
