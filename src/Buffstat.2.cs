/// <summary>
/// Base buff entry: a type, a filter, a duration in turns and a tick counter that Tick advances and
/// Reset clears. Value is 0 here, and subclasses that carry a number override it.
/// </summary>
[System.Serializable]
public class Buffstat {
    public BuffType Type { get { return _buffType; } }
    public virtual float Value { get { return 0f; } }
    public int TurnCount { get { return _turnCount; } set { _turnCount = value; } }
    public int TurnTick { get { return _turnTick; } }
    /// <summary>
    /// An equality test: with TurnCount 3, it becomes true after the third Tick following a Reset.
    /// </summary>
    public bool IsExpired { get { return _turnTick == _turnCount; } }
    public BuffFilter BuffFilter { get { return _buffFilter; } set { _buffFilter = value; } }
    public Buffstat() { }

    /// <summary>
    /// The tick counter is not copied, so the target keeps its own progress.
    /// </summary>
    public virtual void CloneTo(Buffstat buffstat) {
        buffstat._buffFilter = _buffFilter;
        buffstat._buffType = _buffType;
        buffstat._turnCount = _turnCount;
    }

    public void Reset() {
        _turnTick = 0;
    }

    public void Tick() {
        _turnTick++;
    }

    [Sirenix.OdinInspector.EnumToggleButtons]
    [UnityEngine.SerializeField]
    protected BuffFilter _buffFilter;
    [Sirenix.OdinInspector.EnumToggleButtons]
    [UnityEngine.SerializeField]
    protected BuffType _buffType;
    [UnityEngine.SerializeField]
    protected int _turnCount = 1;
    protected int _turnTick;
}
