/*
 * A buff carrying a damage-increase percent, which is copied along with the base settings.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public class Buffstat_DamFireCav : Buffstat
{
    [SerializeField]
    protected float _incrDamPercent;

    public Buffstat_DamFireCav()
    {
    }

    public override void CloneTo(Buffstat buffstat)
    {
        base.CloneTo(buffstat);
        // The target must be this type; any other Buffstat type throws InvalidCastException here.
        Buffstat_DamFireCav b = (Buffstat_DamFireCav)buffstat;
        b._incrDamPercent = this._incrDamPercent;
    }

    public float IncreaseDamagePercent { get { return _incrDamPercent; } set { _incrDamPercent = value; } }
}
