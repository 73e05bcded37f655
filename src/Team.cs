/*
 * The two sides of a battle. Numbered from 1 so that a cast to PB.RTeam keeps 0 for RTeam.None,
 * the replay default that is never sent.
 */
public enum Team
{
    Player = 1,
    Enemy = 2
}
