// The game server stand-in: "Cmd.Package.LevelUp" (Level) gives the rewards of reaching that level,
// the Reward of title data "PlayerLevel" ("Player.Level.<Level>": [{Id, Qty}]), once the player's
// level has reached it: "Resource.*" added to the profile, "Card.*" to the card's quantity. Each
// level gives once: the claimed levels are kept in the player's internal data "LevelUpClaimed".
// The reply's Data is the reward list.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class PackageLevelUp : Command
    {
        const string ClaimedKey = "LevelUpClaimed";

        public override string Name { get { return "Cmd.Package.LevelUp"; } }

        public override void Run(CommandContext context)
        {
            int level;
            int.TryParse(context.Param("Level"), out level);
            int playerLevel = (int?)context.Player.GetRecord("Profile.Default")?["Lvl"] ?? 1;
            if (level < 2 || level > playerLevel)
            {
                context.Fail("Level " + level + " not reached");
                return;
            }

            string claimedText;
            context.Player.InternalData.TryGetValue(ClaimedKey, out claimedText);
            JArray claimed = string.IsNullOrEmpty(claimedText) ? new JArray() : JArray.Parse(claimedText);
            foreach (JToken done in claimed)
            {
                if ((int)done == level)
                {
                    context.Fail("Level " + level + " already rewarded");
                    return;
                }
            }

            var rewards = new JArray();
            JToken items = Actions.TitleData(context, "PlayerLevel")?["Player.Level." + level]?["Reward"];
            foreach (JToken item in items as JArray ?? new JArray())
            {
                string id = (string)item["Id"];
                int qty = (int)item["Qty"];
                if (id.StartsWith("Resource."))
                {
                    Actions.ChangeResource(context, id, qty, Name);
                }
                else if (id.StartsWith("Card."))
                {
                    Actions.AddCards(context, id, qty);
                }
                rewards.Add(new JObject { ["Id"] = id, ["Qty"] = qty });
            }

            claimed.Add(level);
            context.Player.InternalData[ClaimedKey] = claimed.ToString(Formatting.None);
            context.Data = rewards;
        }
    }
}
