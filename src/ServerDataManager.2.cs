/*
 * Loads the title's "DataFormat" entry once and hands it to ServerDataReader, which PlayerData
 * needs before it can parse user data. It also keeps server config entries by key, along with the
 * keys that came from each catalog.
 */
using System;
using System.Collections.Generic;
using TMPro;
using BRIVETO.Json;
using UnityEngine;
using BRIVETO.Multiplayer;

using BRIVETO.PlayFab;
using PlayFab;
using PlayFab.ClientModels;

public class ServerDataManager
{
    private bool _init;
    private Dictionary<string, List<string>> _catalogDict;
    private Dictionary<string, ServerConfigData> _configDict;
    public ServerDataManager()
    {
        _configDict = new Dictionary<string, ServerConfigData>();
        _catalogDict = new Dictionary<string, List<string>>();
    }

    /// <summary>
    /// Parses a catalog's JSON into config objects and adds them to the shared key map, where a
    /// repeated key overwrites. Their keys are appended to that catalog's list.
    /// </summary>
    void SyncConfig(string catalog, string data)
    {
        JsonReader reader = new JsonReader(data);
        Dictionary<string, ServerConfigData> dict = new Dictionary<string, ServerConfigData>();
        reader.ExtractToDict(dict);

        if (!this._catalogDict.ContainsKey(catalog))
        {
            this._catalogDict[catalog] = new List<string>();
        }

        var keys = this._catalogDict[catalog];

        foreach (string key in dict.Keys)
        {
            keys.Add(key);
            _configDict[key] = dict[key];
        }
    }

    public ServerConfigData Get(string key)
    {
        if (this._configDict.ContainsKey(key))
        {
            return this._configDict[key];
        }

        return null;
    }

    /// <summary>
    /// Returns the live list, so a caller's changes affect the manager; an unknown catalog gives
    /// null.
    /// </summary>
    public List<string> GetKeysFromCatalog(string catalog)
    {
        if (this._catalogDict.ContainsKey(catalog))
        {
            return this._catalogDict[catalog];
        }

        return null;
    }

    #region Public methods
    /// <summary>
    /// A second call answers false at once without reloading, so false here can mean "already
    /// loaded" rather than failure.
    /// </summary>
    public void LoadAsync(Action<bool> callBack)
    {
        if (this._init)
        {
            if (callBack != null)
            {
                callBack.Invoke(false);
            }
            return;
        }

        string[] keys = { "DataFormat" };

        PlayFabClient.GetTitleData(keys, result =>
        {
            ServerDataReader.LoadFormat(result["DataFormat"]);
            this._init = true;
            if (callBack != null)
            {
                callBack.Invoke(true);
            }

        });
    }
    #endregion
}
