public enum GameEventType
{
    ClanBossBattle,
    Halloween
}
