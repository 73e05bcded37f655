// The game server stand-in: "Cmd.Clan.Edit" (ClanId, and the settings that changed among
// Descriptions, GloryReq, Type and IconCode) stores them on the clan; the reply's Data holds them.
// The client sends it to the cloud function, which names no player.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanEdit : Command
    {
        public override string Name { get { return "Cmd.Clan.Edit"; } }

        public override void Run(CommandContext context)
        {
            string clanId = context.Param("ClanId");
            JObject clan = Clans.Get(context, clanId);
            if (clan == null)
            {
                context.Fail("No clan " + clanId);
                return;
            }

            var changed = new JObject();
            foreach (string key in new[] { "Descriptions", "IconCode" })
            {
                if (context.Param(key) != null)
                {
                    changed[key] = context.Param(key);
                }
            }
            foreach (string key in new[] { "GloryReq", "Type" })
            {
                if (context.Param(key) != null)
                {
                    changed[key] = Clans.ParseInt(context.Param(key));
                }
            }
            foreach (JProperty property in changed.Properties())
            {
                clan[property.Name] = property.Value;
            }
            Clans.Set(context, clanId, clan);
            context.Data = changed;
        }
    }
}
