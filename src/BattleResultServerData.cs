/*
 * Holds one battle's result as read from the server: status, score, both sides' casualties, the Gp
 * change for each side and a replay id.
 */
using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

[System.Serializable]
public class BattleResultServerData
{
    public BattleServerStatus Status;
    public readonly int Score;
    public readonly float AtkCasualties;
    public readonly float DefCasualties;
    public readonly int DeltaAtkGp;
    public readonly int DeltaDefGp;
    public string ReplayId;
}
