using System;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using UnityEngine;

/// <summary>
/// A resource that refills by one every interval up to its max (keys, tickets, anchors, boss
/// attacks, ads). The record holds the count and the time of the next refill in milliseconds; the
/// interval comes from the title data "RenewResource" that ServerDataManager keeps in PlayerPrefs,
/// under this record's Id.
/// </summary>
[Serializable]
public class RenewResource : BaseServerData
{
    [JsonHeader("Qty")] public int _value;
    [JsonHeader("Max")] public int _max;
    [JsonHeader("NextKeyDate")] public double _nextDate;
    [JsonHeader("DiamondCost")] public int _diamondCost;

    /// <summary>
    /// Adds the refills that came due since _nextDate, one per interval, stopping at _max. Example:
    /// 2 of 5, next date 90 s ago, interval 60 s: 4 of 5 and the next date 30 s ahead.
    /// </summary>
    public void Refresh()
    {
        var settings = new JsonReader(PlayerPrefs.GetString("RenewResource")).Get(Id);
        double interval = settings != null ? settings.GetDouble("Interval") : 0;
        double now = ServerTime.Now;
        while (interval > 0 && _value < _max && _nextDate <= now)
        {
            _value++;
            _nextDate += interval;
        }
    }

    /// <summary>
    /// Takes the count and next refill time that the server sent.
    /// </summary>
    public void UpdateValue(int qty, double nextDate)
    {
        _value = qty;
        _nextDate = nextDate;
    }
}
