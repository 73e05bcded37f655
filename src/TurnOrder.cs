/// <summary>
/// Three troop kinds in turn order: Cav 0, Skr 1, Inf 2.
/// </summary>
public enum TurnOrder
{
    Cav,
    Skr,
    Inf
}
