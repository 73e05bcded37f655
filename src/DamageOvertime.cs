/*
 * Serializable damage-over-time settings: impact count, turn interval, impact and effect objects,
 * and a value percent. The copy constructor copies only those serialized fields. The runtime
 * Damage, projectile name and tick counter therefore start empty in a copy, and are filled through
 * SetDamage, SetProjName and TickTurn.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageOvertime
{
    [SerializeField] private int _impactTimes = 1;
    [SerializeField] private int _turnInterval = 1;
    [SerializeField] private GameObject _impactRef;
    [SerializeField] private GameObject _effectRef;

    [SerializeField] private float _valuePercent = 1f;

    private Damage _damage;
    private int _tickTurn = 0;
    private string _projName = string.Empty;

    public DamageOvertime(DamageOvertime source)
    {
        _impactRef = source._impactRef;
        _effectRef = source._effectRef;
        _impactTimes = source._impactTimes;
        _turnInterval = source._turnInterval;
        _valuePercent = source._valuePercent;
    }

    public Damage Damage
    {
        get
        {
            return _damage;
        }
    }

    public string ProjectileName
    {
        get
        {
            return _projName;
        }
    }

    public int ImpactTimes
    {
        get
        {
            return _impactTimes;
        }
        set
        {
            _impactTimes = value;
        }
    }

    public GameObject ImpactRef
    {
        get
        {
            return _impactRef;
        }
        set
        {
            _impactRef = value;
        }
    }

    public GameObject EffectRef
    {
        get
        {
            return _effectRef;
        }
        set
        {
            _effectRef = value;
        }
    }

    public float ValuePercent
    {
        get
        {
            return _valuePercent;
        }
    }

    public void SetDamage(Damage damage)
    {
        _damage = damage;
    }

    public void SetProjName(string projName)
    {
        _projName = projName;
    }

    public void ResetTick()
    {
        _tickTurn = 0;
    }

    /// <summary>
    /// Counts one turn and returns true once every _turnInterval calls, resetting the counter when
    /// it does. With an interval of 2, successive calls give false, true, false, true. An interval
    /// of 0 or 1 returns true on every call.
    /// </summary>
    public bool TickTurn()
    {
        _tickTurn++;
        if (_tickTurn >= _turnInterval)
        {
            _tickTurn = 0;
            return true;
        }

        return false;
    }
}
