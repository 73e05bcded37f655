/*
 * From junior to senior; ClanUtility compares roles by number.
 */
public enum ClanRole
{
    Member,
    Elder,
    CoLeader,
    Leader
}
