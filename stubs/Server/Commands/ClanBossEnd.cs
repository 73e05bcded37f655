// The game server stand-in: "Cmd.ClanBoss.End" (Target: the boss stage, ClanId, EventCode, Damage:
// the damage dealt) adds the damage to the clan's stage and to the player's total in the Firebase
// tree, and grants the event's Reward (resources, per fight). The reply's Data is {Score: the
// damage, Reward: [{Id, Qty}]}.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanBossEnd : Command
    {
        public override string Name { get { return "Cmd.ClanBoss.End"; } }

        public override void Run(CommandContext context)
        {
            if (ClanBoss.Boss(context) == null)
            {
                return;
            }
            double damage;
            double.TryParse(context.Param("Damage"), NumberStyles.Float, CultureInfo.InvariantCulture, out damage);
            damage = Math.Max(0, Math.Round(damage));

            string eventPath = "Clans/Boss/" + context.Param("EventCode");
            string clanId = Clans.ClanIdOf(context.Player);
            string stagePath = eventPath + "/Data/" + clanId + "/" + context.Param("Target");
            double stageDamage = (double?)context.Server.Database.Get(stagePath)?["Damage"] ?? 0;
            context.Server.Database.Set(stagePath, new JObject { ["Damage"] = stageDamage + damage });

            string memberPath = eventPath + "/Members/" + clanId + "/" + context.Player.PlayFabId;
            double memberDamage = (double?)context.Server.Database.Get(memberPath)?["Damage"] ?? 0;
            context.Server.Database.Set(memberPath, new JObject
            {
                ["Name"] = Clans.NameOf(context.Player),
                ["Damage"] = memberDamage + damage
            });

            var rewards = new JArray();
            JObject gameEvent = ClanBoss.RunningEvent(context, context.Param("EventCode"));
            foreach (JToken reward in gameEvent["Meta"]?["Reward"] as JArray ?? new JArray())
            {
                string id = (string)reward["Id"];
                int qty = (int?)reward["Qty"] ?? 0;
                if (id != null && id.StartsWith("Resource.") && Actions.ChangeResource(context, id, qty, Name))
                {
                    rewards.Add(new JObject { ["Id"] = id, ["Qty"] = qty });
                }
            }
            context.Data = new JObject { ["Score"] = (int)damage, ["Reward"] = rewards };
        }
    }
}
