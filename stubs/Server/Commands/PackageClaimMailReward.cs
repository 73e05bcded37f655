// The game server stand-in: "Cmd.Package.ClaimMailReward" (Id: the package id of a reward mail)
// gives the rewards of the player's mail whose body (MailServer/<DataKey> in the database, listed
// under Inbox/<player id>) has that PackageId in its Action: a resource reward's ResourceValue of
// its ResourceId, or each item of a pack reward's Reward list ("Resource.*" added to the profile,
// "Card.*" added to the card's quantity). The rewards go back as actions and as Data.Reward. A
// package is given once: the claimed ids are kept in the player's internal data "MailClaimed".
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class PackageClaimMailReward : Command
    {
        const string ClaimedKey = "MailClaimed";

        public override string Name { get { return "Cmd.Package.ClaimMailReward"; } }

        public override void Run(CommandContext context)
        {
            string packageId = context.Param("Id");
            if (string.IsNullOrEmpty(packageId))
            {
                context.Fail("ClaimMailReward needs the package Id");
                return;
            }

            JObject action = FindMailAction(context, packageId);
            if (action == null)
            {
                context.Fail("No mail of the player holds package " + packageId);
                return;
            }

            string claimedText;
            context.Player.InternalData.TryGetValue(ClaimedKey, out claimedText);
            JArray claimed = string.IsNullOrEmpty(claimedText) ? new JArray() : JArray.Parse(claimedText);
            foreach (JToken id in claimed)
            {
                if ((string)id == packageId)
                {
                    context.Fail("Package " + packageId + " already claimed");
                    return;
                }
            }

            var rewards = new JArray();
            if (action["ResourceId"] != null)
            {
                rewards.Add(new JObject { ["Id"] = action["ResourceId"], ["Qty"] = action["ResourceValue"] });
            }
            else
            {
                foreach (JToken item in (JArray)action["Reward"] ?? new JArray())
                {
                    rewards.Add(item);
                }
            }

            foreach (JToken item in rewards)
            {
                Give(context, (string)item["Id"], (int)item["Qty"]);
            }

            claimed.Add(packageId);
            context.Player.InternalData[ClaimedKey] = claimed.ToString(Formatting.None);
            context.Data = new JObject { ["Reward"] = rewards };
        }

        // The Action of the player's reward mail with that package, else null.
        static JObject FindMailAction(CommandContext context, string packageId)
        {
            Database database = context.Server.Database;
            JObject inbox = database.Get("Inbox/" + context.Player.PlayFabId) as JObject;
            if (inbox == null)
            {
                return null;
            }
            foreach (JProperty mail in inbox.Properties())
            {
                string dataKey = (string)mail.Value["DataKey"];
                if (string.IsNullOrEmpty(dataKey))
                {
                    continue;
                }
                JObject action = database.Get("MailServer/" + dataKey + "/Action") as JObject;
                if (action != null && (string)action["PackageId"] == packageId)
                {
                    return action;
                }
            }
            return null;
        }

        static void Give(CommandContext context, string itemId, int quantity)
        {
            if (itemId.StartsWith("Resource."))
            {
                Actions.ChangeResource(context, itemId, quantity, "MailReward");
            }
            else if (itemId.StartsWith("Card."))
            {
                JToken card = context.Player.GetRecord(itemId);
                int level = (int?)card?["Lvl"] ?? 1;
                int owned = (int?)card?["Qty"] ?? 0;
                Actions.SetCard(context, itemId, level, owned + quantity);
            }
        }
    }
}
