/// <summary>
/// How far a skill reaches; SkillModel defaults it to Melee.
/// </summary>
public enum SkillRange
{
    Melee,
    Charge,
    Ranged
}
