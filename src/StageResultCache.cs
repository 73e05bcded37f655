/*
 * What the last campaign battle changed on its stage: the stage score before and after, and the
 * rewards it gave. BattleController leaves it in DataManagement for the screens shown after the
 * battle.
 */
using System.Collections.Generic;

public class StageResultCache
{
    public StageResultCache(int oldScore, int newScore, List<RewardItemData> rewardItems)
    {
        OldScore = oldScore;
        NewScore = newScore;
        RewardItems = rewardItems;
    }

    public int OldScore { get; private set; }
    public int NewScore { get; private set; }
    public List<RewardItemData> RewardItems { get; private set; }
}
