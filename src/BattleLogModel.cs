/*
 * One battle log seen from one side, attack or defence: the opponent, whether this side won, the
 * glory it gained or lost and the replay tag that plays the battle back from this side.
 */
public class BattleLogModel
{
    private readonly BattleLogType _type;
    private readonly BattleLogData _data;

    public BattleLogModel(BattleLogType type, BattleLogData data)
    {
        _type = type;
        _data = data;
    }

    public BattleLogType Type
    {
        get { return _type; }
    }

    public BattleLogData Data
    {
        get { return _data; }
    }

    public string LogId
    {
        get { return _data.LogId; }
    }

    /// <summary>
    /// The defender of an attack, the attacker of a defence.
    /// </summary>
    public ProfileData Opponent
    {
        get { return _type == BattleLogType.AttackLog ? _data.ScoutData.DefenderProfile : _data.ScoutData.AttackerProfile; }
    }

    /// <summary>
    /// The attacker won when the raid gained it glory; the defender won otherwise.
    /// </summary>
    public bool IsWin
    {
        get { return (_data.Result.DeltaAtkGp > 0) == (_type == BattleLogType.AttackLog); }
    }

    /// <summary>
    /// This side's change of glory points.
    /// </summary>
    public int DeltaGp
    {
        get { return _type == BattleLogType.AttackLog ? _data.Result.DeltaAtkGp : _data.Result.DeltaDefGp; }
    }

    public string ReplayTag
    {
        get { return _type == BattleLogType.AttackLog ? Define.BattleTag_Replay_Attack : Define.BattleTag_Replay_Defend; }
    }
}
