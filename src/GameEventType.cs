/*
 * The kinds of timed game events; each kind has its own typed settings (GameEventMeta.cs,
 * BossEventMeta). Halloween is a battle event (the dark arena).
 */
public enum GameEventType
{
    ClanBossBattle,
    Halloween,
    BattleEvent,
    RushResource,
    CardInChest,
    ResourceInChest,
    ShopDiscount,
    ArcheryContest
}
