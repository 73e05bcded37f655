// The game server stand-in: "Cmd.Caravan.OpenChest" (Id: "Slot.Caravan.N") opens the arrived
// chest of that slot: gives what it rolls, empties the slot, and answers the items as
// Data.ChestItems ([{Id, Qty}], in the order they are revealed).
using Newtonsoft.Json.Linq;

namespace Server
{
    public class CaravanOpenChest : Command
    {
        public override string Name { get { return "Cmd.Caravan.OpenChest"; } }

        public override void Run(CommandContext context)
        {
            string slotId = context.Param("Id");
            JObject slot = slotId != null && slotId.StartsWith("Slot.Caravan.") ? context.Player.GetRecord(slotId) as JObject : null;
            if (!CaravanRefresh.HasChest(slot))
            {
                context.Fail("No chest in " + slotId);
                return;
            }
            if (slot["ArrivalDate"] == null || (double)slot["ArrivalDate"] > Shop.Now())
            {
                context.Fail("caravan.not_arrived");
                return;
            }
            JArray items = Chests.Roll(context, (string)slot["ChestId"]);
            if (items == null)
            {
                context.Fail("No chest " + slot["ChestId"]);
                return;
            }
            Chests.Give(context, items, Name);
            Actions.SetSlot(context, slotId, new JObject());
            context.Data = new JObject { ["ChestItems"] = items };
        }
    }
}
