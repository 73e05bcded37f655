/*
 * A battle-event stage as the player sees it: its data, the best score the player made on it
 * (kept as TrainingProgressData under the stage id) and whether it is unlocked yet.
 * BattleEventDataManager.UpdateScore fills the score and the lock.
 */
public class BattleEventModel
{
    public string _id;
    public int _score;
    public bool _unlock;

    private readonly BattleEventData_Json _data;

    public BattleEventModel(BattleEventData_Json data)
    {
        _data = data;
        _id = data.StageId;
    }

    public BattleEventData_Json Data
    {
        get { return _data; }
    }
}
