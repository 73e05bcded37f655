/// <summary>
/// Plain serializable record of one battle's outcome: identifiers, result, timing, per-side
/// casualty rates and casualty lists, and rewards.
/// </summary>
[System.Serializable]
public class BattleResultData {
    public string _battleId;
    public BattleType _battleType;
    public ResultStatus _result;
    public int _crown;
    public double _claimDate;
    public float _battleTime;
    public int _battleTurn;
    public float _casualtiesRateDef;
    public float _casualtiesRateAtk;
    public bool _viewingReplay;
    /// <summary>
    /// These lists are created with the object, so they are not null on a fresh instance; the
    /// reward lists start with capacity for four.
    /// </summary>
    public System.Collections.Generic.List<CasualtyModel> _atkCasualtyModels = new System.Collections.Generic.List<CasualtyModel>();
    public System.Collections.Generic.List<CasualtyModel> _defCasualtyModels = new System.Collections.Generic.List<CasualtyModel>();
    public System.Collections.Generic.List<RewardItemData> _rewardItems = new System.Collections.Generic.List<RewardItemData>(4);
    public System.Collections.Generic.List<RewardItemData> _bonusRewardItems = new System.Collections.Generic.List<RewardItemData>(4);
    public BattleResultData() { }
}
