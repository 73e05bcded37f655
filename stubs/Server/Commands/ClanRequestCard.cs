// The game server stand-in: "Cmd.Clan.RequestCard" (ClanId, CardId) opens a card request of the
// player in the clan's room Clans/CardRequest/<clanId>/<requestId>, shaped as a chat item:
// {Type: "ReqCard", Date, Sender, Content: {CardId, ExpiredTime, Limit, MemberName}}. The limit
// comes by the card's rarity from title data "ClanDonation" ({Rarity: {cardId: rarity}, Limit:
// {rarity: n}, Duration: ms}); a member has one open request at a time. Data is {RequestId}.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanRequestCard : Command
    {
        public override string Name { get { return "Cmd.Clan.RequestCard"; } }

        public override void Run(CommandContext context)
        {
            string clanId = Clans.ClanIdOf(context.Player);
            string cardId = context.Param("CardId");
            JObject settings = Actions.TitleData(context, "ClanDonation") ?? new JObject();
            string rarity = (string)settings["Rarity"]?[cardId ?? string.Empty];
            if (clanId.Length == 0 || (context.Param("ClanId") ?? clanId) != clanId)
            {
                context.Fail("Not in that clan");
                return;
            }
            if (rarity == null)
            {
                context.Fail("No card " + cardId + " to request");
                return;
            }

            string roomPath = "Clans/CardRequest/" + clanId;
            DateTime now = DateTime.UtcNow;
            JObject requests = context.Server.Database.Get(roomPath) as JObject ?? new JObject();
            foreach (JProperty request in requests.Properties())
            {
                JToken content = request.Value["Content"];
                bool mine = (string)request.Value["Sender"] == context.Player.PlayFabId;
                bool open = ExpiredAt(content) > now
                    && ((content["Donations"] as JObject)?.Count ?? 0) < ((int?)content["Limit"] ?? 0);
                if (mine && open)
                {
                    context.Fail("A request is still open");
                    return;
                }
            }

            double duration = (double?)settings["Duration"] ?? 0;
            string requestId = context.Server.Database.PushKey();
            context.Server.Database.Set(roomPath + "/" + requestId, new JObject
            {
                ["Type"] = "ReqCard",
                ["Date"] = Math.Round((now - new DateTime(1970, 1, 1)).TotalMilliseconds),
                ["Sender"] = context.Player.PlayFabId,
                ["Content"] = new JObject
                {
                    ["CardId"] = cardId,
                    ["ExpiredTime"] = now.AddMilliseconds(duration).ToString("o", CultureInfo.InvariantCulture),
                    ["Limit"] = (int?)settings["Limit"]?[rarity] ?? 1,
                    ["MemberName"] = Clans.NameOf(context.Player)
                }
            });
            context.Data = new JObject { ["RequestId"] = requestId };
        }

        static DateTime ExpiredAt(JToken content)
        {
            DateTime date;
            DateTime.TryParse((string)content?["ExpiredTime"], CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date);
            return date;
        }
    }
}
