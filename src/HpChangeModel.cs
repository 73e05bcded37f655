/*
 * One change of a character's health: who caused it (owner and actor, by name and uid), the damage
 * received, and hp and shield before and after.
 */
public class HpChangeModel
{
    public string _owner;
    public int _ownerId;
    public string _actor;
    public int _actorId;
    public int _damageRecv;
    public int _oldHp;
    public int _hp;
    public int _oldShield;
    public int _shield;
}
