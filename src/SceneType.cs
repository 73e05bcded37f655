/*
 * The game's scenes, named as their views under Resources/Scenes, in build-list order.
 */
public enum SceneType
{
    Loading,
    LoadingKicked,
    LoadingBalance,
    City,
    Campaign,
    Conquer,
    StageInfo,
    BattleArena,
    BattleTraining,
    ClanBoss
}
