/// <summary>
/// Buff that carries a damage-increase percentage; its Value stays at the base 0.
/// </summary>
[System.Serializable]
public class Buffstat_DamFireCav : Buffstat {
    public float IncreaseDamagePercent { get { return _incrDamPercent; } set { _incrDamPercent = value; } }
    public Buffstat_DamFireCav() { }

    public override void CloneTo(Buffstat buffstat) {
        base.CloneTo(buffstat);
        // The target must be this type or a subclass; otherwise the cast throws
        // InvalidCastException.
        var target = (Buffstat_DamFireCav)buffstat;
        target._incrDamPercent = _incrDamPercent;
    }

    [UnityEngine.SerializeField]
    protected float _incrDamPercent;
}
