// The game server stand-in: "Cmd.Leaderboard.GetClan" answers every clan, best score first, at most
// 50, in the rows of Cmd.Clan.Search: [{ClanId, Name, IconCode, Total, Score}].
namespace Server
{
    public class LeaderboardGetClan : ClanSearch
    {
        public override string Name { get { return "Cmd.Leaderboard.GetClan"; } }
    }
}
