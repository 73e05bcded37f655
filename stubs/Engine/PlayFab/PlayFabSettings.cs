// Stand-in for PlayFab's PlayFabSettings.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
        public static string DeveloperSecretKey;
    }
}
