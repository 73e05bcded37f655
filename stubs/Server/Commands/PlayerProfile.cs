// The game server stand-in: "Cmd.Player.Profile" (PlayerId) answers another player's public
// profile in Data: {Name, Level, League, Gp, Stats, AttackDeck}. Stats are the player's "Stats"
// record when there is one; otherwise the highest glory is the current glory, the donations are
// the player's Donated in the clan, and the other counts 0.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class PlayerProfile : Command
    {
        public override string Name { get { return "Cmd.Player.Profile"; } }

        public override void Run(CommandContext context)
        {
            Account player = context.Server.FindById(context.Param("PlayerId"));
            if (player == null)
            {
                context.Fail("No player " + context.Param("PlayerId"));
                return;
            }

            JToken profile = player.GetRecord("Profile.Default") ?? new JObject();
            JObject stats = player.GetRecord("Stats.Default") as JObject;
            if (stats == null)
            {
                string clanId = Clans.ClanIdOf(player);
                JObject clan = Clans.Get(context, clanId);
                JToken member = clan == null ? null : Clans.Members(clan)[player.PlayFabId];
                stats = new JObject
                {
                    ["ThreeCrownWins"] = 0,
                    ["HighestPoint"] = Clans.GloryOf(player),
                    ["TotalDonations"] = (int?)member?["Donated"] ?? 0,
                    ["CaravanRaided"] = 0,
                    ["CaravanDefenfed"] = 0
                };
            }

            context.Data = new JObject
            {
                ["Name"] = Clans.NameOf(player),
                ["Level"] = (int?)profile["Lvl"] ?? 1,
                ["League"] = (int?)profile["League"] ?? 0,
                ["Gp"] = Clans.GloryOf(player),
                ["Stats"] = stats,
                ["AttackDeck"] = player.GetRecord("Army.Attack.1")
            };
        }
    }
}
