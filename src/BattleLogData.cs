using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using Firebase.Database;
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

    /// <summary>
    /// The log's key, the attack's UTC date ("2024-05-01T10:00:00Z"); set by the reader of the log,
    /// not read from its JSON.
    /// </summary>
    public string LogId { get; set; }

    /// <summary>
    /// The log's node under BattleLog when it was read from the database, else null.
    /// </summary>
    public DatabaseReference Reference { get; set; }
}
