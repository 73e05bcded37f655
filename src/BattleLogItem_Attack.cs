/*
 * A battle log row of the player's own raid: the defender it attacked.
 */
public class BattleLogItem_Attack : BattleLogItem
{
    public override void FillDataBattleLogItem(BattleLogData data)
    {
        Fill(new BattleLogModel(BattleLogType.AttackLog, data));
    }
}
