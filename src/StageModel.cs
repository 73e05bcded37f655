/*
 * The player's state of one campaign stage: its stars (the Score of its CampaignProgressData, 0
 * when the stage was never won) and whether it is open.
 */
public class StageModel
{
    public string _stageId;
    public int _score;
    public bool _unlocked;

    public StageModel(string stageId, int score, bool unlocked)
    {
        _stageId = stageId;
        _score = score;
        _unlocked = unlocked;
    }

    public bool Completed
    {
        get { return _score > 0; }
    }
}
