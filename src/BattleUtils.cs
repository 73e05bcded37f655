/*
 * Rules shared by the battle's characters, AIs and projectiles. A class's formation group is the
 * same as on the pre-battle screen (GameUtils.GetGroupId).
 */
public static class BattleUtils
{
    public static int GetGroupId(CharClass charClass)
    {
        return GameUtils.GetGroupId(charClass);
    }
}
