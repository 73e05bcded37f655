/*
 * Keeps the player's settings as a string map that round-trips through PlayFab user data under
 * "Settings". The constructor reads that JSON back, and each setter stores a string and, unless
 * told otherwise, uploads the whole map. Passing pushNow false lets several changes be batched and
 * sent with one ForcePush.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using PlayFab;
using BRIVETO.Json;
using BRIVETO.PlayFab;

public class PlayerPreferences
{
    Dictionary<string, string> _data = new Dictionary<string, string>();
    public PlayerPreferences(string jString)
    {
        if (jString != null)
        {
            var json = new JsonReader(jString);
            foreach (var key in json.Keys)
            {
                _data[key] = json.GetString(key);
            }
        }
    }

    public void SetInt(string key, int value, bool pushNow = true)
    {
        _data[key] = value.ToString();
        this.Refresh(pushNow);
    }

    public void SetFloat(string key, float value, bool pushNow = true)
    {
        // Invariant culture writes "1.5" on every locale, matching the parse in GetFloat.
        _data[key] = value.ToString(CultureInfo.InvariantCulture);
        this.Refresh(pushNow);
    }

    public void SetString(string key, string value, bool pushNow = true)
    {
        _data[key] = value;
        this.Refresh(pushNow);
    }

    /// <summary>
    /// A missing key gives 0; a stored value that is not an integer makes int.Parse throw.
    /// </summary>
    public int GetInt(string key)
    {
        return _data.ContainsKey(key) ? int.Parse(_data[key]) : 0;
    }

    public float GetFloat(string key)
    {
        return _data.ContainsKey(key) ? float.Parse(_data[key], CultureInfo.InvariantCulture) : 0;
    }

    public string GetString(string key)
    {
        return _data.ContainsKey(key) ? _data[key] : string.Empty;
    }

    public void ForcePush()
    {
        this.Refresh(true);
    }
    void Refresh(bool pushNow)
    {
        if (pushNow)
        {
            var json = new Dictionary<string, string>() {
                { "Settings", JsonWriter.Serialize(_data) }                
            };
            PlayFabClient.SetUserData(json);
        }
    }
}
