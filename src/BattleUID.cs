/*
 * Builds ids by adding a per-kind offset to one counter shared by all kinds, so every call yields
 * a new number across all kinds until Reset.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

public class BattleUID
{
    private static int _sId = 0;
    const int PRE_PLAYER_CHAR_ID = 10000;
    const int PRE_ENEMY_CHAR_ID = 20000;
    const int PRE_ADVISOR_ID = 30000;
    const int PRE_PROJ_ID = 40000;

    public static int GenerateCharId(Team team)
    {
        // After Reset, a player character gets 10001, a following enemy 20002, then an advisor
        // 30003.
        int uid = ++_sId;
        int pin = team == Team.Player ? PRE_PLAYER_CHAR_ID : PRE_ENEMY_CHAR_ID;
        return pin + uid;
    }

    public static int GenerateAdvisorId()
    {
        int uid = ++_sId;
        int pin = PRE_ADVISOR_ID;
        return pin + uid;
    }

    public static int GenerateProjectileId()
    {
        int uid = ++_sId;
        return PRE_PROJ_ID + uid;
    }

    public static void Reset()
    {
        _sId = 0;
    }

    public static bool IsAdvisorId(int charId)
    {
        // Integer division by 30000 gives 1 for ids from 30000 to 59999: 30003 gives true, 20002
        // gives false.
        int preId = charId / PRE_ADVISOR_ID;
        bool isIt = preId == 1 && charId < PRE_PROJ_ID;
        return isIt;
    }
}
