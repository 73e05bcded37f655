// The game server stand-in: the score of a conquer or battle-event battle (Result, TurnCount,
// AtkCasualties: the share of the player's army lost, 0 to 1), in three parts whose highest values
// the stage's data gives: WinScore for a win, TimeScore divided by the turns taken, and
// CasualtiesScore times the share of the army kept. A loss scores nothing.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class BattleScore
    {
        // {Score, WinScore, TimeScore, CasualtiesScore}
        public static JObject Of(CommandContext context, JToken stage)
        {
            bool win;
            bool.TryParse(context.Param("Result"), out win);
            int turns;
            int.TryParse(context.Param("TurnCount"), out turns);
            float casualties;
            float.TryParse(context.Param("AtkCasualties"), NumberStyles.Float, CultureInfo.InvariantCulture, out casualties);

            int winScore = win ? (int?)stage["WinScore"] ?? 0 : 0;
            int timeScore = win ? ((int?)stage["TimeScore"] ?? 0) / Math.Max(1, turns) : 0;
            int casualtiesScore = win ? (int)Math.Round(((int?)stage["CasualtiesScore"] ?? 0) * (1 - Math.Min(1f, Math.Max(0f, casualties)))) : 0;
            return new JObject
            {
                ["Score"] = winScore + timeScore + casualtiesScore,
                ["WinScore"] = winScore,
                ["TimeScore"] = timeScore,
                ["CasualtiesScore"] = casualtiesScore
            };
        }

        // Grants a won stage's resource rewards ([{Id, Qty}]) and answers those granted.
        public static JArray GrantRewards(CommandContext context, JToken rewards, string purpose)
        {
            var granted = new JArray();
            foreach (JToken reward in rewards as JArray ?? new JArray())
            {
                string id = (string)reward["Id"];
                int qty = (int?)reward["Qty"] ?? 0;
                if (id != null && id.StartsWith("Resource.") && Actions.ChangeResource(context, id, qty, purpose))
                {
                    granted.Add(new JObject { ["Id"] = id, ["Qty"] = qty });
                }
            }
            return granted;
        }
    }
}
