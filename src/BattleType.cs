/// <summary>
/// The kinds of battle; None is the default value.
/// </summary>
public enum BattleType
{
    None,
    Campaign,
    Arena,
    Training,
    Conquer,
    ClanBoss,
    Event,
    Friendly,
    TestBalance,
    TestRaid
}
