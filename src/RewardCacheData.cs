/*
 * Cached reward state: a claimed flag and a DateTime-typed date.
 */
using System;
using BRIVETO.Json;
using UnityEngine;

[Serializable]
public class RewardCacheData : BaseServerData
{
    public bool Claimed;

    [JsonHeader("Date", JsType.DateTime)]
    public double Date;
}
