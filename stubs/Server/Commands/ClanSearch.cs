// The game server stand-in: "Cmd.Clan.Search" (Name) answers in Data the clans whose name holds
// the text, any case (every clan for an empty text), best score first, at most 50:
// [{ClanId, Name, IconCode, Total, Score}].
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanSearch : Command
    {
        const int MaxResults = 50;

        public override string Name { get { return "Cmd.Clan.Search"; } }

        public override void Run(CommandContext context)
        {
            string text = (context.Param("Name") ?? string.Empty).Trim();
            JObject all = context.Server.Database.Get("Clans/Info") as JObject ?? new JObject();
            var found = new List<JObject>();
            foreach (JProperty clan in all.Properties())
            {
                string name = (string)clan.Value["Name"] ?? string.Empty;
                if (name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    found.Add(new JObject
                    {
                        ["ClanId"] = clan.Name,
                        ["Name"] = name,
                        ["IconCode"] = clan.Value["IconCode"],
                        ["Total"] = (clan.Value["Members"] as JObject)?.Count ?? 0,
                        ["Score"] = clan.Value["Score"] ?? 0
                    });
                }
            }
            found.Sort((a, b) => ((double)b["Score"]).CompareTo((double)a["Score"]));
            context.Data = new JArray(found.GetRange(0, Math.Min(MaxResults, found.Count)));
        }
    }
}
