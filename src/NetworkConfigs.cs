/*
 * The server profile the game talks to: its PlayFab title, its Firebase storage bucket and cloud
 * function, and the profile id that keys the values cached on the device.
 */
public static class NetworkConfigs
{
    public static readonly string ProfileId = "Default";

    public static class PlayFab
    {
        public static readonly string TitleId = "YOUR_PLAYFAB_TITLE_ID";
    }

    public static class Firebase
    {
        public static readonly string StorageUrl = "YOUR_FIREBASE_STORAGE_BUCKET";
        public static readonly string FunctionUrl = "https://functions.example/execute";
    }
}
