/*
 * A unit's hit points and shield. Damage takes the shield first and the rest from hp; healing
 * raises hp up to its maximum. Each change is kept as an HpChangeModel and raised to the hp and
 * shield listeners with the unit's uid, team, old and new value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    [SerializeField]
    private bool _hideHealthBar = false;

    private int _charUid;
    private Team _team;
    private int _hp;
    private int _maxHp;
    private int _shield;
    private int _maxShield;

    private List<HpChangeModel> _hpChangeModels = new List<HpChangeModel>();

    private Events.OnCharacterHpChanged _onHpChanged = new Events.OnCharacterHpChanged();
    private Events.OnCharacterShieldChanged _onShieldChanged = new Events.OnCharacterShieldChanged();

    public bool HideHealthBar
    {
        get { return _hideHealthBar; }
    }

    public int Hp
    {
        get { return _hp; }
    }

    public int MaxHp
    {
        get { return _maxHp; }
    }

    public int Shield
    {
        get { return _shield; }
    }

    public int MaxShield
    {
        get { return _maxShield; }
    }

    /// <summary>
    /// Hp over max hp, 0 when there is no max.
    /// </summary>
    public float Percent
    {
        get { return _maxHp > 0 ? Mathf.Clamp01((float)_hp / _maxHp) : 0f; }
    }

    public List<HpChangeModel> HpChangeModels
    {
        get { return _hpChangeModels; }
    }

    /// <summary>
    /// Sets full hp and shield; no listener is told.
    /// </summary>
    public void Init(int charUid, Team team, int hp, int shield)
    {
        _charUid = charUid;
        _team = team;
        _maxHp = Mathf.Max(1, hp);
        _hp = _maxHp;
        _maxShield = Mathf.Max(0, shield);
        _shield = _maxShield;
    }

    public void SetHpChangedListener(UnityAction<int, Team, int, int> listener)
    {
        _onHpChanged.AddListener(listener);
    }

    public void SetShieldChangedListener(UnityAction<int, Team, int, int> listener)
    {
        _onShieldChanged.AddListener(listener);
    }

    /// <summary>
    /// Takes value from the shield, then from hp, never below 0. Returns how much was taken; a unit
    /// already at 0 hp takes nothing.
    /// </summary>
    public int TakeDamage(Damage damage, int value)
    {
        if (value <= 0 || _hp <= 0)
        {
            return 0;
        }

        int oldHp = _hp;
        int oldShield = _shield;

        int toShield = Mathf.Min(_shield, value);
        _shield -= toShield;
        _hp = Mathf.Max(0, _hp - (value - toShield));

        Record(damage, value, oldHp, oldShield);

        if (_shield != oldShield)
        {
            _onShieldChanged.Invoke(_charUid, _team, oldShield, _shield);
        }
        if (_hp != oldHp)
        {
            _onHpChanged.Invoke(_charUid, _team, oldHp, _hp);
        }
        return (oldHp - _hp) + (oldShield - _shield);
    }

    /// <summary>
    /// Raises hp by value up to max hp; returns how much it rose. A dead unit is not healed.
    /// </summary>
    public int Heal(Damage damage, int value)
    {
        if (value <= 0 || _hp <= 0)
        {
            return 0;
        }

        int oldHp = _hp;
        _hp = Mathf.Min(_maxHp, _hp + value);

        Record(damage, -value, oldHp, _shield);

        if (_hp != oldHp)
        {
            _onHpChanged.Invoke(_charUid, _team, oldHp, _hp);
        }
        return _hp - oldHp;
    }

    private void Record(Damage damage, int value, int oldHp, int oldShield)
    {
        HpChangeModel model = new HpChangeModel();
        if (damage != null)
        {
            model._owner = damage._owner;
            model._ownerId = damage._ownerId;
            model._actor = damage._actor;
            model._actorId = damage._actorId;
        }
        model._damageRecv = value;
        model._oldHp = oldHp;
        model._hp = _hp;
        model._oldShield = oldShield;
        model._shield = _shield;
        _hpChangeModels.Add(model);
    }
}
