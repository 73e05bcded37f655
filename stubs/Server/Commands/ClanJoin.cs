// The game server stand-in: "Cmd.Clan.Join" (ClanId) adds the player to an open clan (Type 0) as a
// Member, when the player has no clan, the clan is not full and the player's glory reaches its
// GloryReq. The player's clan id becomes the clan's (Update.ClanId).
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanJoin : Command
    {
        public override string Name { get { return "Cmd.Clan.Join"; } }

        public override void Run(CommandContext context)
        {
            string clanId = context.Param("ClanId");
            JObject clan = Clans.Get(context, clanId);
            if (clan == null)
            {
                context.Fail("No clan " + clanId);
                return;
            }
            if (Clans.ClanIdOf(context.Player).Length > 0)
            {
                context.Fail("Already in a clan");
                return;
            }
            if (((int?)clan["Type"] ?? 0) != 0)
            {
                context.Fail("The clan is not open");
                return;
            }
            JObject members = Clans.Members(clan);
            if (members.Count >= Clans.MaxMembers)
            {
                context.Fail("The clan is full");
                return;
            }
            if (Clans.GloryOf(context.Player) < ((int?)clan["GloryReq"] ?? 0))
            {
                context.Fail("Not enough glory");
                return;
            }

            members[context.Player.PlayFabId] = Clans.NewMember(context.Player, "Member");
            Clans.UpdateScore(clan);
            Clans.Set(context, clanId, clan);
            Clans.SetClanId(context, clanId);
        }
    }
}
