// The game server stand-in: "Cmd.ClanBoss.Start" (Target: the boss stage, ClanId, EventCode,
// AttackArmy) spends one boss attack of "RenewResource.BossAttack", first refilled by the interval
// of title data "RenewResource" (one per interval since NextKeyDate, up to Max); a fight taken
// from a full stock starts the refill clock. Sent back as Update.BossAttack {Qty, NextKeyDate}.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ClanBossStart : Command
    {
        const string AttackId = "RenewResource.BossAttack";

        public override string Name { get { return "Cmd.ClanBoss.Start"; } }

        public override void Run(CommandContext context)
        {
            if (ClanBoss.Boss(context) == null)
            {
                return;
            }

            JObject attack = context.Player.GetRecord(AttackId) as JObject ?? new JObject();
            JToken settings = Actions.TitleData(context, "RenewResource")?[AttackId];
            int max = (int?)attack["Max"] ?? (int?)settings?["Max"] ?? 0;
            double interval = (double?)settings?["Interval"] ?? 0;
            int qty = (int?)attack["Qty"] ?? 0;
            double next = (double?)attack["NextKeyDate"] ?? 0;
            double now = Math.Round((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
            while (interval > 0 && qty < max && next <= now)
            {
                qty++;
                next += interval;
            }
            if (qty <= 0)
            {
                context.Fail("No boss attack left");
                return;
            }
            if (qty >= max)
            {
                next = now + interval;
            }
            qty--;

            attack["Qty"] = qty;
            attack["Max"] = max;
            attack["NextKeyDate"] = next;
            context.Player.SetRecord(AttackId, attack);
            context.AddAction("Update.BossAttack", AttackId, new JObject { ["Qty"] = qty, ["NextKeyDate"] = next });
        }
    }
}
