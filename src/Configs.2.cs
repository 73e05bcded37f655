/*
 * Central game constants: store and legal page addresses, target frame rate, version numbers,
 * debug switches, gameplay limits and ad keys. It also holds a fixed list of PlayFab ids, from
 * which GetRandomPlayfabId draws one at random.
 */
using System;

public class Configs {
    public static readonly string URL_POLICY = "http://www.examplestudio.example/privacy-policy.html";
    public static readonly string URL_TERM = "http://www.examplestudio.example/terms-of-use.html";
    public static readonly string URL_STORE_ANDROID = "market://details?id=com.examplestudio.knightsandglory";
    public static readonly string URL_STORE_IOS = "itms-apps://itunes.apple.com/app/APP_STORE_ID";
    public const int TARGET_FPS = 30;
    public const int REPLAY_VERSION_CODE = 1;
    public const string DISPLAY_VERSION = "0.1.1";
    public const int BUILD_VERSION = 5;
    public static readonly bool IGNORE_CHECK_UNLOCK = false;
    public static readonly bool SHOW_DEBUG_DRAW = false;
    public static readonly int TotalGroupUnit = 40;
    public static readonly int MaxCrownChestPerSession = 5;
    public static readonly int DiamondToResetCrownChest = 160;
    public static readonly int MaxClanMember = 50;
    public static readonly string APPODEAL_KEY_ANDROID = "YOUR_APPODEAL_ANDROID_KEY";
    public static readonly string APPODEAL_KEY_IOS = "YOUR_APPODEAL_IOS_KEY";
    /// <summary>
    /// Static initializers run in text order, so the Android key is already set when this line
    /// copies it.
    /// </summary>
    public static readonly string APPODEAL_KEY = APPODEAL_KEY_ANDROID;
    private static string[] BATTLE_TEST_PLAYFAB_IDS = new string[] {
        "TEST_PLAYFAB_ID_01", "TEST_PLAYFAB_ID_02", "TEST_PLAYFAB_ID_03", "TEST_PLAYFAB_ID_04",
        "TEST_PLAYFAB_ID_05", "TEST_PLAYFAB_ID_06", "TEST_PLAYFAB_ID_07", "TEST_PLAYFAB_ID_08",
        "TEST_PLAYFAB_ID_09", "TEST_PLAYFAB_ID_10", "TEST_PLAYFAB_ID_11"
    };

    public static string GetRandomPlayfabId() {
        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length - 1 and every entry can be picked.
        int index = UnityEngine.Random.Range(0, BATTLE_TEST_PLAYFAB_IDS.Length);
        return BATTLE_TEST_PLAYFAB_IDS[index];
    }
}
