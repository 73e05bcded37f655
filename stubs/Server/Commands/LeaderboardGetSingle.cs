// The game server stand-in: "Cmd.Leaderboard.GetSingle" answers in Data the players ranked by
// their glory, best first, at most 50: [{Id, Name, ClanName, ClanIconCode, Point, PositionChanged}].
// No earlier ranking is kept, so the rank change is 0.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class LeaderboardGetSingle : Command
    {
        const int MaxResults = 50;

        public override string Name { get { return "Cmd.Leaderboard.GetSingle"; } }

        public override void Run(CommandContext context)
        {
            context.Data = Rank(context, player => Clans.GloryOf(player));
        }

        // Every player that pointsOf gives points to, ranked by them (ties keep the account order).
        protected static JArray Rank(CommandContext context, System.Func<Account, int?> pointsOf)
        {
            var rows = new List<JObject>();
            foreach (Account player in context.Server.Accounts)
            {
                int? points = pointsOf(player);
                if (points == null)
                {
                    continue;
                }
                JObject clan = Clans.Get(context, Clans.ClanIdOf(player));
                rows.Add(new JObject
                {
                    ["Id"] = player.PlayFabId,
                    ["Name"] = Clans.NameOf(player),
                    ["ClanName"] = (string)clan?["Name"] ?? string.Empty,
                    ["ClanIconCode"] = (string)clan?["IconCode"] ?? string.Empty,
                    ["Point"] = points.Value,
                    ["PositionChanged"] = 0
                });
            }
            return new JArray(rows.OrderByDescending(r => (int)r["Point"]).Take(MaxResults));
        }
    }
}
