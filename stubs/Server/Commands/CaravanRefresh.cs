// The game server stand-in: "Cmd.Caravan.Refresh" brings the caravan's chest slots ("Slot.Caravan.0"
// to ".3", and ".Current", the caravan on its way) up to date: a chest not yet on its way
// (no ArrivalDate) sets out now, arriving after its Interval; an arrived caravan leaves its chest
// in the first empty slot. Each slot changed is sent as Update.Slot.
using Newtonsoft.Json.Linq;

namespace Server
{
    public class CaravanRefresh : Command
    {
        public const int SlotCount = 4;
        public const string Current = "Slot.Caravan.Current";

        public override string Name { get { return "Cmd.Caravan.Refresh"; } }

        public override void Run(CommandContext context)
        {
            double now = Shop.Now();
            for (int i = 0; i < SlotCount; i++)
            {
                SetOut(context, "Slot.Caravan." + i, now);
            }
            SetOut(context, Current, now);

            JObject current = context.Player.GetRecord(Current) as JObject;
            if (HasChest(current) && (double)current["ArrivalDate"] <= now)
            {
                for (int i = 0; i < SlotCount; i++)
                {
                    string slotId = "Slot.Caravan." + i;
                    if (!HasChest(context.Player.GetRecord(slotId) as JObject))
                    {
                        Actions.SetSlot(context, slotId, current);
                        Actions.SetSlot(context, Current, new JObject());
                        break;
                    }
                }
            }
        }

        public static bool HasChest(JObject slot)
        {
            return slot != null && !string.IsNullOrEmpty((string)slot["ChestId"]);
        }

        static void SetOut(CommandContext context, string slotId, double now)
        {
            JObject slot = context.Player.GetRecord(slotId) as JObject;
            if (HasChest(slot) && slot["ArrivalDate"] == null)
            {
                slot["ArrivalDate"] = now + ((double?)slot["Interval"] ?? 0);
                Actions.SetSlot(context, slotId, slot);
            }
        }
    }
}
