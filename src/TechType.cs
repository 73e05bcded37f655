/// <summary>
/// What a research tech raises: one of the attribute kinds a card lists (AttributeData.techType
/// names the tech that boosts that row). None marks an attribute no tech boosts.
/// </summary>
public enum TechType
{
    None,
    Health,
    MeleeAttack,
    RangedAttack,
    ChargeAttack,
    AttackSpeed,
    MovingSpeed,
    CharacterSize,
    SkillAttack,
    SkillPercent,
    Shield
}
