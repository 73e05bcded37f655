/// <summary>
/// The half of the battlefield an army stands on.
/// </summary>
public enum BattleSide
{
    Left,
    Right
}
