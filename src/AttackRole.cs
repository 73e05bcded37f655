/// <summary>
/// Three attack roles, with Normal first and so the default value.
/// </summary>
public enum AttackRole
{
    Normal,
    Aggressive,
    Defensive
}
