using System;
using BRIVETO.Json;

/// <summary>
/// One research slot ("Slot.Research.1", "Slot.Research.2"): free, or researching TechId until
/// EndDate (milliseconds since the Unix epoch, as ServerTime.Now).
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
    [JsonHeader("EndDate", JsType.DateTime)] public double EndDate;
}
