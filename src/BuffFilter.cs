/*
 * Which attacks a damage buff adds to: all of them, or only those made in one attack role.
 */
public enum BuffFilter
{
    All,
    Aggressive,
    Defensive
}
