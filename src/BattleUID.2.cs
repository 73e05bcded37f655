/// <summary>
/// Issues battle-wide ids from one static counter shared by characters, advisors and projectiles,
/// and adds a per-kind offset to each. After Reset, the first player character gets 10001 and an
/// advisor made next gets 30002. IsAdvisorId accepts values strictly between 30000 and 40000.
/// </summary>
public class BattleUID {
    private const int PRE_PLAYER_CHAR_ID = 10000;
    private const int PRE_ENEMY_CHAR_ID = 20000;
    private const int PRE_ADVISOR_ID = 30000;
    private const int PRE_PROJ_ID = 40000;

    public static int GenerateCharId(Team team) {
        int id = ++_sId;
        int prefix = team == Team.Player ? PRE_PLAYER_CHAR_ID : PRE_ENEMY_CHAR_ID;
        return prefix + id;
    }

    public static int GenerateAdvisorId() {
        int id = ++_sId;
        return PRE_ADVISOR_ID + id;
    }

    public static int GenerateProjectileId() {
        int id = ++_sId;
        return PRE_PROJ_ID + id;
    }

    public static void Reset() {
        _sId = 0;
    }

    public static bool IsAdvisorId(int charId) {
        return charId > PRE_ADVISOR_ID && charId < PRE_PROJ_ID;
    }

    private static int _sId = 0;
}
