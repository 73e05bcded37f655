/*
 * Values kept on the device through PlayerPrefs. Once a master key is set, every key is stored as
 * "<master key>.<key>", so each server profile keeps its own values (its own cached account).
 */
using UnityEngine;

namespace BRIVETO.DataCache
{
    public static class DataCache
    {
        private static string _masterKey = string.Empty;

        public static void SetMasterKey(string masterKey)
        {
            _masterKey = masterKey ?? string.Empty;
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(FullKey(key), defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(FullKey(key), value);
            PlayerPrefs.Save();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(FullKey(key), defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(FullKey(key), value);
            PlayerPrefs.Save();
        }

        private static string FullKey(string key)
        {
            return _masterKey.Length == 0 ? key : _masterKey + "." + key;
        }
    }
}
