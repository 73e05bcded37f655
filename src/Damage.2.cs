/// <summary>
/// Mutable damage record holding skill type, amount, and owner and actor identities. The copy
/// constructor and CopyFrom copy all seven fields.
/// </summary>
public class Damage {
    public SkillType _skillType;
    public float _value;
    public string _owner;
    public int _ownerId;
    public CharClass _ownerClass;
    public string _actor;
    public int _actorId;

    public Damage() { }

    public Damage(Damage damage) {
        CopyFrom(damage);
    }

    public void CopyFrom(Damage damage) {
        _ownerClass = damage._ownerClass;
        _skillType = damage._skillType;
        _value = damage._value;
        _owner = damage._owner;
        _ownerId = damage._ownerId;
        _actor = damage._actor;
        _actorId = damage._actorId;
    }
}
