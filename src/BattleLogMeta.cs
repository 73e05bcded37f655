/*
 * The listing of one battle log under PlayerLog/<player id>/Attack or Defence: its status
 * ("Unresolved" until the battle's result is settled) and the date it last changed. LogId is the
 * entry's key, set by BattleLogManager after parsing.
 */
using System;

[Serializable]
public class BattleLogMeta
{
    public string LogId;
    public string Status;
    /// <summary>
    /// An ISO date string; an unresolved log is resolved five minutes after it.
    /// </summary>
    public string ModifiedDate;
}
