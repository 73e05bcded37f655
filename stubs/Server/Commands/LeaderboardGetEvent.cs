// The game server stand-in: "Cmd.Leaderboard.GetEvent" (EventName) answers the players that have
// the statistic named after the event, ranked by it, in the rows of Cmd.Leaderboard.GetSingle.
namespace Server
{
    public class LeaderboardGetEvent : LeaderboardGetSingle
    {
        public override string Name { get { return "Cmd.Leaderboard.GetEvent"; } }

        public override void Run(CommandContext context)
        {
            string eventName = context.Param("EventName") ?? string.Empty;
            context.Data = Rank(context, player =>
            {
                int points;
                return player.Statistics.TryGetValue(eventName, out points) ? points : (int?)null;
            });
        }
    }
}
