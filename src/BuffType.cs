/// <summary>
/// What a value buff raises; GetBuffDamage counts only Damage.
/// </summary>
public enum BuffType
{
    AtkSpeed,
    Damage
}
