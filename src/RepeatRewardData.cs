using System;

/// <summary>
/// A reward that can be claimed again and again, such as the daily bonus "Daily201901": the next
/// claim opens at NextClaimDate, in milliseconds like ServerTime.Now.
/// </summary>
[Serializable]
public class RepeatRewardData : BaseServerData
{
    public double NextClaimDate;
}
