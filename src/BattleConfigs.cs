/*
 * Static battle tuning values for the battle code: the field's horizontal bounds, unit spacing,
 * the three TurnAttackTime durations, the countdown, grid limits, counter modifier and projectile
 * caps.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

public class BattleConfigs
{
    public static readonly float BattleRight = 7.5f; //15x9
    /// <summary>
    /// Mirrored from BattleRight, so the field runs from -7.5 to 7.5.
    /// </summary>
    public static readonly float BattleLeft = -BattleRight;
    public static readonly float UnitX = 0.5f;
    public static readonly float UnitY = 0.26f;
    public static readonly float TurnAttackTime_Inf = 5.75f;
    public static readonly float TurnAttackTime_Skr = 3.5f;
    public static readonly float TurnAttackTime_Cav = 7.75f;
    public static readonly float BattleCountdown = 3f;
    public static readonly int MAX_COLS_SIZE = 12;
    public static readonly int MAX_ROWS_SIZE = 10;
    public static readonly float CounterModifier = 0.3f;
    public static readonly int MAX_SKIRMISHER_PROJTILE_ON_TROOP = 2;
    public static readonly int MAX_SKIRMISHER_PROJTILE_ON_HERO = 4;
}
