/*
 * Totals of one battle sent with its result: damage dealt and units killed by each side, turns
 * played and battle seconds.
 */
[System.Serializable]
public class BattleStats
{
    public int AtkDamage;
    public int DefDamage;
    public int AtkKills;
    public int DefKills;
    public int Turns;
    public float Time;
}
