public enum SkillRange
{
    Melee,
    Charge
}
