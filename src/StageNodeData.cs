/*
 * What the stage popup shows of one stage and what its confirm hands to the battle: the chapter
 * and stage ids, the enemy army, the battle rewards and the stage's card rewards, the stars won so
 * far and the battle environment.
 */
using System.Collections.Generic;

public class StageNodeData
{
    public string _chapterId;
    public string _stageId;
    public ArmyData_Battle _armyData;
    public List<RewardItemData> _rewardItems = new List<RewardItemData>();
    public List<RewardItemData> _rewardCards = new List<RewardItemData>();
    public int _score;
    public BattleEnvironment _environment;
}
