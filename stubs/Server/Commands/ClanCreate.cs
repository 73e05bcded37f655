// The game server stand-in: "Cmd.Clan.Create" (ClanName, Descriptions, Type, GloryReq, Location,
// IconCode) makes a clan led by the player, who must have none yet; its name must be new. The
// player's clan id becomes the new clan's (Update.ClanId); the reply's Data is {ClanId}.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanCreate : Command
    {
        public override string Name { get { return "Cmd.Clan.Create"; } }

        public override void Run(CommandContext context)
        {
            string name = (context.Param("ClanName") ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                context.Fail("A clan needs a name");
                return;
            }
            if (Clans.ClanIdOf(context.Player).Length > 0)
            {
                context.Fail("Already in a clan");
                return;
            }
            JObject all = context.Server.Database.Get("Clans/Info") as JObject ?? new JObject();
            foreach (JProperty clan in all.Properties())
            {
                if (string.Equals((string)clan.Value["Name"], name, StringComparison.OrdinalIgnoreCase))
                {
                    context.Fail("Clan name taken");
                    return;
                }
            }

            string clanId = context.Server.NewId();
            var record = new JObject
            {
                ["Name"] = name,
                ["Descriptions"] = context.Param("Descriptions") ?? string.Empty,
                ["Type"] = Clans.ParseInt(context.Param("Type")),
                ["GloryReq"] = Clans.ParseInt(context.Param("GloryReq")),
                ["IconCode"] = context.Param("IconCode") ?? string.Empty,
                ["Location"] = Clans.ParseInt(context.Param("Location")),
                ["Members"] = new JObject { [context.Player.PlayFabId] = Clans.NewMember(context.Player, "Leader") }
            };
            Clans.UpdateScore(record);
            Clans.Set(context, clanId, record);
            Clans.SetClanId(context, clanId);
            context.Data = new JObject { ["ClanId"] = clanId };
        }
    }
}
