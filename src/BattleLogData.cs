using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

/// <summary>
/// One battle entry: the scout data, the result, both armies and the attack time.
/// </summary>
[System.Serializable]
public class BattleLogData
{
    public readonly ScoutData ScoutData;
    public readonly BattleResultServerData Result;
    public readonly ArmyData_Server AttackArmy;
    public readonly ArmyData_Server DefenceArmy;
    public double AttackDate;

}
