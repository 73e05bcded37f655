/*
 * One battle-event stage as the title data "BattleEvent" lists it under "Data", in the shape of
 * BattleEventData_Editor sent to the server: its id, environment, the player's army size, the enemy
 * army, the rewards, the three score parts the server adds up at the end, and the date it unlocks.
 */
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.Utility;

public class BattleEventData_Json
{
    public readonly string StageId;
    public readonly string EnvironmentId;
    public readonly int MaxPlayerArmySize;
    public readonly ArmyData_Server EnemyArmy;
    public readonly List<RewardItemData> Reward;
    public readonly int WinScore;
    public readonly int TimeScore;
    public readonly int CasualtiesScore;

    /// <summary>
    /// Milliseconds since the Unix epoch; the stage unlocks once the server time passes it.
    /// </summary>
    public readonly double ActiveDate;

    public BattleEventData_Json(JsonReader jsonReader)
    {
        StageId = jsonReader.GetString("StageId");
        EnvironmentId = jsonReader.GetString("EnvironmentId");
        MaxPlayerArmySize = jsonReader.ContainsKey("MaxPlayerArmySize") ? jsonReader.GetInt("MaxPlayerArmySize") : 4;
        EnemyArmy = jsonReader.Deserialize<ArmyData_Server>("EnemyArmy");
        Reward = jsonReader.Deserialize<List<RewardItemData>>("Reward") ?? new List<RewardItemData>();
        WinScore = jsonReader.GetInt("WinScore");
        TimeScore = jsonReader.GetInt("TimeScore");
        CasualtiesScore = jsonReader.GetInt("CasualtiesScore");
        ActiveDate = TimeConverter.TotalTicks(jsonReader.GetString("ActiveDate"));
    }
}
