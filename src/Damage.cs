/*
 * A record of one damage event: skill type, amount, owner and actor names and ids, owner class and
 * team.
 */
using Sirenix.Serialization;
using UnityEngine;

public class Damage
{
    public SkillType _skillType;
    public float _value;
    public string _owner;
    public int _ownerId;
    public CharClass _ownerClass;
    public string _actor;
    public int _actorId;
    public Team _team;

    public Damage()
    {
    }

    /// <summary>
    /// Copy constructor; CopyFrom copies all eight fields, so the new object can change without
    /// touching the source.
    /// </summary>
    public Damage(Damage damage)
    {
        CopyFrom(damage);
    }

    public void CopyFrom(Damage damage)
    {
        _ownerClass = damage._ownerClass;
        _skillType = damage._skillType;
        _value = damage._value;
        _owner = damage._owner;
        _ownerId = damage._ownerId;
        _actor = damage._actor;
        _actorId = damage._actorId;
        _team = damage._team;
    }
}
