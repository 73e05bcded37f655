/*
 * The data of an Affect on a character: what kind it is, how it stacks with another affect of the
 * same kind (SingleFirst keeps the one already there, SingleLast replaces it, Multiple keeps both),
 * the uids of the character that caused it and the one carrying it, and the Affect itself.
 */
[System.Serializable]
public class AffectData
{
    public enum AffectType
    {
        None
    }

    public enum AffectLifeType
    {
        SingleFirst,
        SingleLast,
        Multiple
    }

    public AffectType _type = AffectType.None;
    public AffectLifeType _lifeType = AffectLifeType.SingleLast;

    private Affect _affect;
    private int _ownCharId;
    private int _targetCharId;

    public AffectType Type
    {
        get { return _type; }
    }

    public AffectLifeType LifeType
    {
        get { return _lifeType; }
    }

    public Affect Affect
    {
        get { return _affect; }
    }

    public int OwnCharId
    {
        get { return _ownCharId; }
        set { _ownCharId = value; }
    }

    public int TargetCharId
    {
        get { return _targetCharId; }
        set { _targetCharId = value; }
    }

    public void SetAffect(Affect affect)
    {
        _affect = affect;
    }
}
