using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress on one conquer stage, stored whole as the server sends it: the enemy
/// army, the units each placed card starts with, the battle environment, the rewards of a win and
/// the score won (0 until the stage is liberated).
/// </summary>
[Serializable]
public class ConquerProgressData : BaseServerData
{
    public int Score;
    public int TroopSize;
    public string EnvironmentId;
    public ArmyData_Server EnemyArmy;
    public List<RewardItemData> Rewards = new List<RewardItemData>();
}
