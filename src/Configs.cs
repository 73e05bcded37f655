/*
 * Game-wide static settings: legal and store links, feature switches, resource and reward limits,
 * ad and analytics keys, support mail labels, and a pool of test ids from which GetRandomPlayfabId
 * picks one at random. Where a setting has platform variants, the default field is bound to the
 * Android one.
 */
using Sirenix.Serialization;
using UnityEngine;

public class Configs
{
    public static readonly string URL_POLICY = "http://www.studio.example/privacy-policy.html";
    public static readonly string URL_TERM = "http://www.studio.example/terms-of-use.html";
    public static readonly string URL_STORE_ANDROID = "market://details?id=com.example.knightsandglory";
    public static readonly string URL_STORE_IOS = "itms-apps://itunes.apple.com/app/APP_STORE_ID";
    public static readonly string URL_APPODEAL_POLICY = "https://www.appodeal.com/home/privacy-policy/";
    /// <summary>
    /// Copies URL_STORE_ANDROID; static initialisers run in textual order, so a copy like this must
    /// stay below the field it reads or it would get null.
    /// </summary>
    public static readonly string URL_STORE = URL_STORE_ANDROID;
    public static readonly string NETWORK_ENCRYPT_KEY = "NETWORK_ENCRYPT_KEY_PLACEHOLDER";
    public static readonly bool USE_RANDOM_VAR = false;
    public static readonly bool IGNORE_CHECK_UNLOCK = false;
    public static readonly bool SHOW_DEBUG_DRAW = false;
    public static readonly int TotalGroupUnit = 40;
    public static readonly int MaxCrownChestPerSession = 5;
    public static readonly int DiamondToResetCrownChest = 160;
    // club
    public static readonly int MaxClanMember = 50;
    // Key
    public static readonly int MaxKey = 10;
    public static readonly int MaxTicket = 2;
    public static readonly int MaxAnchor = 2;
    public static readonly int MaxBossAttack = 2;
    public static readonly float EcpmForKey_1 = 25;
    public static readonly float EcpmForKey_2 = 50;
    public static readonly int AdRewardedKeyAmmount = 2;
    public static readonly int AdRewardedViewTimes = 2;
    /// <summary>
    /// In milliseconds: 12 * 3600 * 1000 = 43,200,000, which is twelve hours and well within int
    /// range.
    /// </summary>
    public static readonly int AdRewardedVideoDelay = 12 * 3600 * 1000;
    /// <summary>
    /// 24 * 3600 * 1000 = 86,400,000 ms, which is one day.
    /// </summary>
    public static readonly int PurchasingProductExistedTime = 24 * 3600 * 1000;

    public static readonly int REQUIRED_CAMPAIGN_UNLOCK_HARD_MODE = 3;

    public static readonly string APPODEAL_KEY_ANDROID = "APPODEAL_KEY_ANDROID_PLACEHOLDER";
    public static readonly string APPODEAL_KEY_IOS = "APPODEAL_KEY_IOS_PLACEHOLDER";
    public static readonly string APPODEAL_KEY_KOREA_ANDROID = "APPODEAL_KEY_KOREA_ANDROID_PLACEHOLDER";
    public static readonly string UNITY_GAME_ID_ANDROID = "UNITY_GAME_ID_ANDROID_PLACEHOLDER";
    public static readonly string UNITY_GAME_ID_IOS = "UNITY_GAME_ID_IOS_PLACEHOLDER";
    public static readonly string APPSFLYER_KEY = "APPSFLYER_KEY_PLACEHOLDER";
    public static readonly string APPSFLYER_ANDROID_PACKAGE = "com.example.knightsandglory";
    public static readonly string APPSFLYER_IOS_APPID = "APP_STORE_ID";
    /// <summary>
    /// The default ad and game ids take the Android variants, as URL_STORE does.
    /// </summary>
    public static readonly string APPODEAL_KEY = APPODEAL_KEY_ANDROID;
    public static readonly string UNITY_GAME_ID = UNITY_GAME_ID_ANDROID;

    public static readonly string SUPPORT_MAIL_APP_TAG = "KnG";
    public static readonly string SUPPORT_MAIL_SUBJECT_TITLE = "Support";

    public static string GetRandomPlayfabId()
    {
        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        int randomIndex = UnityEngine.Random.Range(0, BATTLE_TEST_PLAYFAB_IDS.Length);
        return BATTLE_TEST_PLAYFAB_IDS[randomIndex];
    }

    public const int REPLAY_VERSION_CODE = 2;

    static string[] BATTLE_TEST_PLAYFAB_IDS = new string[]
    {
        "TEST_PLAYFAB_ID_01",
        "TEST_PLAYFAB_ID_02",
        "TEST_PLAYFAB_ID_03",
        "TEST_PLAYFAB_ID_04",
        "TEST_PLAYFAB_ID_05",
        "TEST_PLAYFAB_ID_06",
        "TEST_PLAYFAB_ID_07",
        "TEST_PLAYFAB_ID_08",
        "TEST_PLAYFAB_ID_09",
        "TEST_PLAYFAB_ID_10",
        "TEST_PLAYFAB_ID_11",
    };
}
