/// <summary>
/// Has no named members; its default value is 0.
/// </summary>
public enum BattleServerStatus
{
}
