/*
 * Replays store it cast by number to PB.RSkillType, whose default Active is 0.
 */
public enum SkillType
{
    Active
}
