/*
 * Serializable record of one finished battle: identity, type, outcome, score, timing, casualty
 * rates and casualty models for each side, raw result JSON, and reward lists. The reward lists
 * start with capacity 4, which is only an initial size, not a limit.
 */
using System.Collections.Generic;
using BRIVETO.Json;

[System.Serializable]
public class BattleResultData
{
    public string _battleId;
    public BattleType _battleType;
    public ResultStatus _result;
    public int _score;
    public double _claimDate;
    public float _battleTime;
    public int _battleTurn;
    public float _casualtiesRateDef;
    public float _casualtiesRateAtk;
    public BattleStats _battleStats;
    public bool _viewingReplay;
    public JsonReader _jResultData;
    public List<CasualtyModel> _atkCasualtyModels = new List<CasualtyModel>();
    public List<CasualtyModel> _defCasualtyModels = new List<CasualtyModel>();
    
    public List<RewardItemData> _rewardItems = new List<RewardItemData>(4);
    public List<RewardItemData> _bonusRewardItems = new List<RewardItemData>(4);
    public int _bossScore;
}
