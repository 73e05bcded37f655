/*
 * The battle's record of one unit it spawned: uid, side, character id, level and class, and
 * whether it died. It stays in BattleObjs after the unit's object is gone, so casualties can be
 * counted at the end.
 */
public class CharBattleModel
{
    public int _charUid;
    public Team _team;
    public string _charId;
    public int _level;
    public CharClass _charClass;
    public CharType _charType;
    public bool _isDead;
}
