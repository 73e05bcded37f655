// The game server stand-in: "Cmd.Player.Init" gives a new player the starting data of
// players.json "NewPlayer" and full renewable resources as title data "RenewResource" sets them.
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// Refuses an account whose read-only data already has Profile, then deep-copies each NewPlayer
    /// catalog, stamps Profile.Default with the id, name and two fresh empty character ids, fills
    /// each RenewResource record to its Max, and copies statistics, avatar and the tutorial text
    /// that SkipTutorial "true" selects.
    /// </summary>
    public class PlayerInit : Command
    {
        public override string Name { get { return "Cmd.Player.Init"; } }

        public override void Run(CommandContext context)
        {
            Account player = context.Player;
            if (player.ReadOnlyData.ContainsKey("Profile"))
            {
                context.Fail("Player already initialized");
                return;
            }

            JObject defaults = context.Server.NewPlayer;
            foreach (JProperty catalog in ((JObject)defaults["ReadOnlyData"]).Properties())
            {
                player.SetCatalog(catalog.Name, (JObject)catalog.Value.DeepClone());
            }

            // The battle logs live in two characters' read-only data.
            JObject profile = (JObject)player.GetRecord("Profile.Default");
            profile["Id"] = player.PlayFabId;
            profile["Name"] = player.DisplayName;
            profile["AtkLog"] = NewCharacter(context);
            profile["DefLog"] = NewCharacter(context);
            player.SetRecord("Profile.Default", profile);

            string renewText;
            if (context.Server.TitleData.TryGetValue("RenewResource", out renewText))
            {
                foreach (JProperty resource in JObject.Parse(renewText).Properties())
                {
                    player.SetRecord(resource.Name, new JObject
                    {
                        ["Qty"] = resource.Value["Max"],
                        ["Max"] = resource.Value["Max"],
                        ["NextKeyDate"] = 0,
                        ["DiamondCost"] = resource.Value["DiamondCost"]
                    });
                }
            }

            foreach (JProperty statistic in ((JObject)defaults["Statistics"]).Properties())
            {
                player.Statistics[statistic.Name] = (int)statistic.Value;
            }
            JToken avatar = defaults["AvatarUrl"];
            player.AvatarUrl = avatar.Type == JTokenType.String ? (string)avatar : avatar.ToString(Newtonsoft.Json.Formatting.None);

            bool skip = context.Param("SkipTutorial") == "true";
            player.InternalData["Tutorial"] = (string)defaults[skip ? "TutorialSkipped" : "Tutorial"];
        }

        static string NewCharacter(CommandContext context)
        {
            string id = context.Server.NewId();
            context.Player.Characters[id] = new System.Collections.Generic.Dictionary<string, string>();
            return id;
        }
    }
}
