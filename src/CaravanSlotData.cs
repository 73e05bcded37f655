/*
 * One caravan slot as read from server JSON: a chest id, an arrival date read as a date-time, an
 * interval, a damage value, and defence log ids read as a string list. Class and Type come from
 * the inherited dotted Id.
 */
using System;
using System.Collections.Generic;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

[System.Serializable]
public class CaravanSlotData : BaseServerData
{
    [JsonHeader("ChestId" )] public readonly string ChestId;
    [JsonHeader("ArrivalDate", JsType.DateTime)] public readonly double ArrivalDate;
    [JsonHeader("Interval")] public readonly double Interval;
    [JsonHeader("Damaged")] public readonly double Damaged;
    [JsonHeader("DefenceLogs", JsType.ListString)] public readonly List<string> DefenceLogs;
}
