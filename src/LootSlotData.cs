using System;

/// <summary>
/// One scout loot slot ("Slot.Loot.1" to "Slot.Loot.4"), stored whole as the server sends it.
/// </summary>
[Serializable]
public class LootSlotData : BaseServerData
{
}
