/*
 * Records, on this device only, which progress milestones the player has reached, keeping each
 * group of milestones as bits of one integer in player preferences. Each public setter or checker
 * casts its enum value to an int bit and picks one of three preference keys: general, campaign
 * start or campaign end. The private helpers read that integer, test or add the bit, and write the
 * integer back. ChapterId_2_CheckPoint turns a chapter id string into the campaign flag these
 * methods take.
 */
using System;

/// <summary>
/// 클라이언트에서만 들고 있는 체크 포인트.
/// 즉, 쿼리등으로 데이터 추출할 수 없으며,
/// 한 디바이스에서 플레이를 시작하여 완료한 기록 정도만 확인 가능하다.
/// </summary>
/// <remarks>
/// 하나의 클라이언트에서 1회 플레이만 할 경우. "완료율" 은 의미가 없고,
/// 최대 어디까지 진행했는가 지표 정도의 의미가 어느정도 존재한다.
/// </remarks>
public class DesignCheckPoint
{
    #region Enums

    /// <summary> 일반 체크 포인트 </summary>
    public enum CheckPoint_General
    {
        /// <summary> 기지에 처음 진입함을 의미한다. 스테이지 Id가 포함되어있지 않다. </summary>
        City = 1 << 0,
        /// <summary>
        /// Each member is a distinct power of two and owns one bit, so a new member needs the next
        /// unused shift.
        /// </summary>
        Raid = 1 << 1,
    }

    /// <summary> 소탕전 레벨별 체크 포인트 </summary>
    /// <remarks >
    /// 1 == Campaign0 == Camp.0
    /// </remarks>
    public enum CheckPoint_Campaign
    {
        /// <summary>
        /// Eleven named flags on bits 0 to 10; chapters 11 to 30 use the bits above them in the same
        /// stored int. The same flags are stored under both the start key and the end key.
        /// </summary>
        Campaign_0 = 1 << 0,
        Campaign_1 = 1 << 1,
        Campaign_2 = 1 << 2,
        Campaign_3 = 1 << 3,
        Campaign_4 = 1 << 4,
        Campaign_5 = 1 << 5,
        Campaign_6 = 1 << 6,
        Campaign_7 = 1 << 7,
        Campaign_8 = 1 << 8,
        Campaign_9 = 1 << 9,
        Campaign_10 = 1 << 10,
    }

    #endregion

    #region Methods

    /// <summary> 체크 포인트 설정 </summary>
    public static void SetCheckPoint(CheckPoint_General type)
    {
        SetCheckPoint((int)type, KEYS.PREFS.CHECK_POINT_GENERAL);
    }

    /// <summary> 체크 포인트 보유 여부 </summary>
    public static bool HasCheckPoint(CheckPoint_General type)
    {
        return HasCheckPoint((int)type, KEYS.PREFS.CHECK_POINT_GENERAL);
    }

    /// <summary> 체크 포인트_캠페인(스테이지 입장) 설정 </summary>
    public static void SetCheckPoint_Campaign_Start(CheckPoint_Campaign type)
    {
        SetCheckPoint((int)type, KEYS.PREFS.CHECK_POINT_CAMPAIGN_START);
    }

    /// <summary> 체크 포인트_캠페인(스테이지 입장) 보유 여부 </summary>
    public static bool HasCheckPoint_Campaign_Start(CheckPoint_Campaign type)
    {
        return HasCheckPoint((int)type, KEYS.PREFS.CHECK_POINT_CAMPAIGN_START);
    }

    /// <summary> 체크 포인트_캠페인(스테이지 완료) 설정 </summary>
    public static void SetCheckPoint_Campaign_End(CheckPoint_Campaign type)
    {
        SetCheckPoint((int)type, KEYS.PREFS.CHECK_POINT_CAMPAIGN_END);
    }

    /// <summary> 체크 포인트_캠페인(스테이지 완료) 보유 여부 </summary>
    public static bool HasCheckPoint_Campaign_End(CheckPoint_Campaign type)
    {
        return HasCheckPoint((int)type, KEYS.PREFS.CHECK_POINT_CAMPAIGN_END);
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Each preference key keeps its own integer, so the same bit value stands for different
    /// checkpoints under different keys.
    /// </summary>
    private static bool HasCheckPoint(int type, string prefKey)
    {
        int value = Player.Prefs.GetInt(prefKey);

        // by bit flag
        bool has = BitFlag.Check(value, type);
        return has;
    }

    /// <summary>
    /// Writes only when the bit is absent, so repeated calls for a checkpoint already reached cost
    /// one read and no write. Bits are only ever added here, never cleared.
    /// </summary>
    private static void SetCheckPoint(int type, string prefKey)
    {
        int value = Player.Prefs.GetInt(prefKey);

        bool has = BitFlag.Check(value, type);
        if (false == has)
        {
            // by bit flag
            BitFlag.Add(ref value, type);
            Player.Prefs.SetInt(prefKey, value, true);

        }
    }

    #endregion

    #region Utility

    /// <summary>
    /// Uses the number after the first dot: "Camp.3" splits into Camp and 3 and yields Campaign_3;
    /// chapters 11 to 30 get their own bit past the named flags ("Camp.11" is 1 &lt;&lt; 11). An id
    /// with no dot, a non-numeric part, or a number past 30 falls to Campaign_0. A null id throws on
    /// Split.
    /// </summary>
    public static CheckPoint_Campaign ChapterId_2_CheckPoint(string chapterId)
    {
        var cp = CheckPoint_Campaign.Campaign_0;
        var chapterNo = 0;
        var chapterIdSplits = chapterId.Split('.');
        if (chapterIdSplits.Length >= 2)
        {
            int.TryParse(chapterIdSplits[1].Trim(), out chapterNo);
        }
        switch (chapterNo)
        {
            case 1:
                cp = CheckPoint_Campaign.Campaign_1;
                break;
            case 2:
                cp = CheckPoint_Campaign.Campaign_2;
                break;
            case 3:
                cp = CheckPoint_Campaign.Campaign_3;
                break;
            case 4:
                cp = CheckPoint_Campaign.Campaign_4;
                break;
            case 5:
                cp = CheckPoint_Campaign.Campaign_5;
                break;
            case 6:
                cp = CheckPoint_Campaign.Campaign_6;
                break;
            case 7:
                cp = CheckPoint_Campaign.Campaign_7;
                break;
            case 8:
                cp = CheckPoint_Campaign.Campaign_8;
                break;
            case 9:
                cp = CheckPoint_Campaign.Campaign_9;
                break;
            case 10:
                cp = CheckPoint_Campaign.Campaign_10;
                break;
            default:
                cp = chapterNo > 10 && chapterNo < 31 ? (CheckPoint_Campaign)(1 << chapterNo) : CheckPoint_Campaign.Campaign_0;
                break;
        }
        return cp;
    }

    #endregion
}
