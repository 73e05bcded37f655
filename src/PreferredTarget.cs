/// <summary>
/// Two kinds of target, opponent or ally; an unset value reads as Opponent.
/// </summary>
public enum PreferredTarget
{
    Opponent,
    Ally
}
