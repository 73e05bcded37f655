/// <summary>
/// Buff whose Value reports a stored number, which CloneTo copies along with the base fields.
/// </summary>
[System.Serializable]
public class Buffstat_Value : Buffstat {
    public override float Value { get { return _value; } }
    public Buffstat_Value() { }

    public override void CloneTo(Buffstat buffstat) {
        base.CloneTo(buffstat);
        // A target of any other Buffstat type makes this cast throw.
        var target = (Buffstat_Value)buffstat;
        target._value = _value;
    }

    [UnityEngine.SerializeField]
    protected float _value;
}
