/// <summary>
/// Tells an attack log from a defence log.
/// </summary>
public enum BattleLogType
{
    AttackLog,
    DefenceLog
}
