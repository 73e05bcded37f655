/*
 * Settings of a clan boss event: the code its damage and rewards are kept under, and its bosses
 * keyed by stage id.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;

[Serializable]
public class BossEventMeta : IGameEventMeta
{
    public string EventCode;
    public Dictionary<string, BossData> AllBossData;

    public static BossEventMeta Create(JsonReader jsonReader)
    {
        BossEventMeta meta = JsonParser.Parse<BossEventMeta>(jsonReader.Data);
        return meta;
    }
}
