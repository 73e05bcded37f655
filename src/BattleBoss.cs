/// <summary>
/// Wraps a boss character under its uid, snapshotting the character's max HP when built and keeping
/// a score that is set later; the HP-change totals, stack and last send time are plain storage that
/// callers update.
/// </summary>
public class BattleBoss
{
    int _uid;
    Character _char;
    int _score;
    int _hpMax;
    int _totalHpChanged;
    double _totalHpChangedPercent;
    int _hpChangedStack;
    float _lastTimeSend;

    public BattleBoss(int uid, Character character)
    {
        _uid = uid;
        _char = character;
        // Read once here, so later changes to the character's max HP are not reflected; the
        // character must be non-null.
        _hpMax = _char.Health.MaxHp;
    }
    public void SetScore(int score)
    {
        _score = score;
    }

    public int Id { get { return _uid; } }
    public Character Character { get { return _char; } }
    public int HpMax { get { return _hpMax; } }
    public int TotalHpChanged { get { return _totalHpChanged; } set { _totalHpChanged = value; } }
    public double TotalHpChangedPercent { get { return _totalHpChangedPercent; } set { _totalHpChangedPercent = value; } }
    public int HpChangedStack { get { return _hpChangedStack; } set { _hpChangedStack = value; } }
    public float LastTimeSend { get { return _lastTimeSend; } set { _lastTimeSend = value; } }
    public int Score { get { return _score; } }
}
