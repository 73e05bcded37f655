/*
 * A battle log row of a raid on the player: the attacker it defended against.
 */
public class BattleLogItem_Defend : BattleLogItem
{
    public override void FillDataBattleLogItem(BattleLogData data)
    {
        Fill(new BattleLogModel(BattleLogType.DefenceLog, data));
    }
}
