// The game server stand-in: "Cmd.Conquer.Reset" gives the player a new conquer map: every stage of
// title data "Conquer" ({EnvironmentId, TroopSize, EnemyArmy, Rewards, WinScore, TimeScore,
// CasualtiesScore}) with Score 0, each sent back as Update.ConquerProgress. The first map is free;
// a later reset spends one "RenewResource.Anchor" (first refilled by its interval of title data
// "RenewResource"), or with none left its DiamondCost in diamonds, sent back as Update.Anchor
// {Qty, NextKeyDate}.
using System;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class ConquerReset : Command
    {
        const string AnchorId = "RenewResource.Anchor";

        public override string Name { get { return "Cmd.Conquer.Reset"; } }

        public override void Run(CommandContext context)
        {
            JObject stages = Actions.TitleData(context, "Conquer");
            if (stages == null)
            {
                context.Fail("No conquer stages");
                return;
            }
            if (context.Player.GetCatalog("Conquer").Count > 0 && !SpendAnchor(context))
            {
                return;
            }

            var records = new JObject();
            foreach (JProperty stage in stages.Properties())
            {
                var record = (JObject)stage.Value.DeepClone();
                record["Score"] = 0;
                records[stage.Name] = record;
                context.AddAction("Update.ConquerProgress", stage.Name, record);
            }
            context.Player.SetCatalog("Conquer", records);
        }

        static bool SpendAnchor(CommandContext context)
        {
            JObject anchor = context.Player.GetRecord(AnchorId) as JObject ?? new JObject();
            JToken settings = Actions.TitleData(context, "RenewResource")?[AnchorId];
            int max = (int?)anchor["Max"] ?? (int?)settings?["Max"] ?? 0;
            double interval = (double?)settings?["Interval"] ?? 0;
            int qty = (int?)anchor["Qty"] ?? 0;
            double next = (double?)anchor["NextKeyDate"] ?? 0;
            double now = Math.Round((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
            while (interval > 0 && qty < max && next <= now)
            {
                qty++;
                next += interval;
            }
            if (qty > 0)
            {
                if (qty >= max)
                {
                    next = now + interval;
                }
                qty--;
            }
            else
            {
                int cost = (int?)anchor["DiamondCost"] ?? (int?)settings?["DiamondCost"] ?? 0;
                if (!Actions.ChangeResource(context, "Resource.Diamond", -cost, "Cmd.Conquer.Reset"))
                {
                    context.Fail("Not enough diamonds");
                    return false;
                }
            }
            anchor["Qty"] = qty;
            anchor["Max"] = max;
            anchor["NextKeyDate"] = next;
            context.Player.SetRecord(AnchorId, anchor);
            context.AddAction("Update.Anchor", AnchorId, new JObject { ["Qty"] = qty, ["NextKeyDate"] = next });
            return true;
        }
    }
}
