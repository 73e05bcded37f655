// Stand-in for Unity's Application, SystemInfo and PlayerPrefs (a JSON file in persistentDataPath).
using System;
using System.IO;
using Engine;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, Quit here only sets a flag and OpenURL only prints the URL. PlayerPrefs writes
    /// its JSON file on every SetInt or SetString, where Unity writes on Save or on quit.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        // Set by Quit; the player stops when it sees it.
        internal static bool QuitRequested;

        // Engine.Runtime.DataDir, else $GAME_DATA_DIR, else ~/.local/share/game.
        public static string persistentDataPath
        {
            get
            {
                string dir = Runtime.DataDir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// This is settable here and starts at a fixed value, while Unity's is read-only and
        /// reports the device's real connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() { QuitRequested = true; }
        public static void OpenURL(string url) { Runtime.Out.WriteLine("[url] " + url); }
    }

    public static class SystemInfo
    {
        private static string _deviceId;

        // Set here, else $GAME_DEVICE_ID, else a fixed id.
        public static string deviceUniqueIdentifier
        {
            get { return _deviceId ?? Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "device-0001"; }
            set { _deviceId = value; }
        }
    }

    public static class PlayerPrefs
    {
        private static JObject _data;
        private static string _file;

        // Loads the file again when persistentDataPath has changed (each test run has its own folder).
        private static JObject Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_data == null || file != _file)
                {
                    _file = file;
                    _data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                }
                return _data;
            }
        }

        internal static void Reload() { _data = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JToken v = Data[key]; return v != null && v.Type == JTokenType.Integer ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { JToken v = Data[key]; return v != null && v.Type == JTokenType.String ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), Data.ToString()); }
    }
}
