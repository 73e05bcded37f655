/*
 * Base for a timed buff: a type and filter plus a turn counter that Tick advances and Reset
 * clears; subclasses add their amounts and override Value, Percent and CloneTo.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public class Buffstat
{
    [EnumToggleButtons]
    [SerializeField]
    protected BuffFilter _buffFilter;
    [EnumToggleButtons]
    [SerializeField]
    protected BuffType _buffType;
    protected int _turnTick;
    [SerializeField]
    protected int _turnCount = 1;

    public Buffstat()
    {
    }

    /// <summary>
    /// Copies the settings but not _turnTick, so the target keeps its own tick.
    /// </summary>
    public virtual void CloneTo(Buffstat buffstat)
    {
        buffstat._buffFilter = this._buffFilter;
        buffstat._buffType = this._buffType;
        buffstat._turnCount = this._turnCount;
    }

    public BuffType Type { get { return _buffType; } }
    public virtual float Percent { get { return 0f; } }
    public virtual float Value { get { return 0f; } }
    public int TurnCount { get { return _turnCount; } set { _turnCount = value; } }
    public int TurnTick { get { return _turnTick; } }
    /// <summary>
    /// True only when the tick equals TurnCount exactly; with TurnCount 1, one Tick after Reset
    /// expires it.
    /// </summary>
    public bool IsExpired { get { return _turnTick == _turnCount; } }

    public BuffFilter BuffFilter { get { return _buffFilter; } set { _buffFilter = value; } }

    public void Reset()
    {
        _turnTick = 0;
    }

    public void Tick()
    {
        ++_turnTick;
    }
}
