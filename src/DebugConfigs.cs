/// <summary>
/// Static debug switches read at runtime; the booleans start false and the debug scene defaults to
/// City.
/// </summary>
public static class DebugConfigs {
    public static bool BreakFlow;
    public static bool ShowLog;
    public static bool DownloadMasterData;
    public static bool ValueFromAsset;
    public static SceneType DebugScene = SceneType.City;
}
