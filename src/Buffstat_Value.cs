/*
 * A buff holding either a flat value or a percent, with _usePercent telling which; Odin's ShowIf
 * and HideIf show only the matching field in the inspector.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using UnityEngine;

[Serializable]
public class Buffstat_Value : Buffstat
{
    [SerializeField]
    [ShowIf("CanUsePercent", true)]
    protected bool _usePercent;
    [SerializeField]
    [HideIf("_usePercent", true)]
    protected float _value;
    [SerializeField]
    [ShowIf("_usePercent", true)]
    protected float _percent;

    public Buffstat_Value()
    {
    }

    public override void CloneTo(Buffstat buffstat)
    {
        base.CloneTo(buffstat);
        // The cast throws InvalidCastException unless the target is a Buffstat_Value or a subclass
        // of it.
        Buffstat_Value bvalue = (Buffstat_Value)buffstat;
        bvalue._value = this._value;
        bvalue._usePercent = this._usePercent;
        bvalue._percent = this._percent;
    }

    public bool UsePercent { get { return _usePercent; } }
    public override float Value { get { return _value; } }
    public override float Percent { get { return _percent; } }
}
