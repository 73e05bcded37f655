using System;

/// <summary>
/// One research slot ("Slot.Research.1", "Slot.Research.2"): free, or researching TechId.
/// </summary>
[Serializable]
public class ResearchSlotData : BaseServerData
{
    public enum SlotStatus
    {
        Available,
        Upgrading
    }

    public SlotStatus Status;
    public string TechId;
}
