/*
 * Loads title data from the server once: a table of type formats, the battle event schedule,
 * renewable-resource settings, and optional game event and battle data. LoadAsync hands each part
 * to its owner, and the format table must be loaded through ServerDataReader.LoadFormat before any
 * LoadToDict call. ServerDataFormat maps id substrings to type names, so LoadToDict can parse each
 * entry of a JSON object into the type its id selects.
 */
using PlayFab;
using BRIVETO.PlayFab;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerDataFormat
{
    /// <summary>
    /// Creates an empty map, so DefaultType is null and GetTypeFromId returns null for every id.
    /// </summary>
    public ServerDataFormat() 
    {
        TypeMap = new Dictionary<string, string>();
    }

    /// <summary>
    /// Reads a JSON object whose keys are id patterns and whose values are type names resolved
    /// later with Type.GetType.
    /// </summary>
    public ServerDataFormat( object formatJson )
    {
        TypeMap = new Dictionary<string, string>();
        var reader = new BRIVETO.Json.JsonReader( formatJson );
        foreach( var key in reader.Keys )
        {
            TypeMap[key] = reader.GetString( key );
        }
    }

    public Dictionary<string, string> TypeMap { get; private set; }

    public Type DefaultType
    {
        get
        {
            if ( TypeMap.ContainsKey("Default") )
            {
                return Type.GetType(TypeMap["Default"]);
            }
            return null;
        }
    }

    /// <summary>
    /// Returns the type of the first key found inside id, in dictionary enumeration order, and
    /// falls back to "Default". Example: with keys "Default" mapped to A and "Card" mapped to B,
    /// the id "Card.Knight" resolves to B and "Hero.Sword" resolves to A.
    /// </summary>
    public Type GetTypeFromId( string id )
    {
        // With one key, that key is never matched against id: the result is the Default type, or
        // null when the single key is not "Default".
        if( TypeMap.Count == 1 )
            return DefaultType;

        foreach( var key in TypeMap.Keys )
        {
            // This is a substring test, so the "Default" key itself matches any id that contains
            // that word.
            if( id.IndexOf(key) != -1 )
                return Type.GetType( TypeMap[key] );
        }
        return DefaultType;
    }
      
}

public class ServerDataManager 
{
    bool _init;
    Dictionary<string, List<string>> _catalogDict;
    Dictionary<string, ServerConfigData> _configDict;

	public ServerDataManager()
	{
        _configDict = new Dictionary<string, ServerConfigData>();
        _catalogDict = new Dictionary<string, List<string>>();
	}

    /// <summary>
    /// Records every key from data under catalog and merges its config into the shared dictionary.
    /// When the same key arrives again, the dictionary entry is overwritten, but the key is
    /// appended to the catalog list a second time.
    /// </summary>
    void SyncConfig(string catalog, string data)
    {
        var reader = new BRIVETO.Json.JsonReader(data);
        var dict = new Dictionary<string, ServerConfigData>();
        reader.ExtractToDict<ServerConfigData>(dict);

        if (!_catalogDict.ContainsKey(catalog))
            _catalogDict[catalog] = new List<string>();

        var keyList = _catalogDict[catalog];
        foreach (var key in dict.Keys)
        {
            keyList.Add(key);
            _configDict[key] = dict[key];
        }
    }

    public ServerConfigData Get(string key)
    {
        if (_configDict.ContainsKey(key))
            return _configDict[key];
        return null;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter the catalog.
    /// </summary>
    public List<string> GetKeysFromCatalog(string catalog)
    {
        if (_catalogDict.ContainsKey(catalog))
            return _catalogDict[catalog];
        return null;
    }

    /// <summary>
    /// Runs at most once per manager after success. A later call reports false at once and does not
    /// reload.
    /// </summary>
    public void LoadAsync( Action<bool> callBack )
    {
        if (_init)
        {
            if (callBack != null)
            {
                callBack(false);
            }
            return;
        }

        var keys = new string[] { "DataFormat", "BattleEvent", "BattleData", "RenewResource" , "GameEventData" };
        Network.GetTitleData(keys, (result) =>
        {
            // The format table is loaded first, so code reading typed server data afterwards finds
            // FormatMap set. Each key is read only when the title holds it.
            if (result.ContainsKey("DataFormat"))
                ServerDataReader.LoadFormat(result["DataFormat"]);
            if (result.ContainsKey("BattleEvent"))
                DataManagement.Instance.BattleEventDataManager.Load(result["BattleEvent"]);
            if (result.ContainsKey("RenewResource"))
                PlayerPrefs.SetString("RenewResource", result["RenewResource"]);
            if (result.ContainsKey("GameEventData"))
            {
                GameEventManager.Instance.LoadData(result["GameEventData"]);
            }

            if (result.ContainsKey("BattleData"))
            {
                DataManagement.Instance.DatabaseManager.LoadBattleDataContainer(result["BattleData"]);
                
            }

            // _init is set only inside this callback, so a second LoadAsync made before the
            // response arrives is not blocked and requests the data again.
            _init = true;
            if (callBack != null)
            {
                callBack(true);
            }
        });
    }
}
public class ServerDataReader
{
	public static Dictionary<string, ServerDataFormat> FormatMap { get; private set; }
	public static bool FormatInitilized { get { return FormatMap != null; } }

	public static void LoadFormat(string data)
	{
        // Replaces the whole table on each load, so formats from an earlier load are dropped.
        FormatMap = new Dictionary<string, ServerDataFormat>();
        var reader = new BRIVETO.Json.JsonReader(data);
        foreach( var key in reader.Keys )
        {
            FormatMap[key] = new ServerDataFormat( reader.Get(key).Data );
        }

	}

	/// <summary>
	/// Parses each top-level entry of stringData into the type chosen by the format registered for
	/// dataKey. It throws if no format table was loaded, returns null for an unknown dataKey, and
	/// skips with a warning any id that resolves to no type.
	/// </summary>
	public static Dictionary<string, object> LoadToDict(string dataKey, string stringData)
	{
		if (!FormatInitilized)
			throw new Exception("Format Map not init");

		if (!FormatMap.ContainsKey(dataKey))
		{
			Debug.LogWarning("Do not contains format for key: " + dataKey);
			return null;
		}

		var dict = new Dictionary<string, object>();
		var format = FormatMap[dataKey];
        var reader = new BRIVETO.Json.JsonReader(stringData);
        foreach( var key in reader.Keys )
        {
            var type = format.GetTypeFromId(key);
            if( type == null )
            {
                Debug.LogWarning( "can't parse data id = " + key );
                continue;
            }

            object data = BRIVETO.Json.JsonParser.Parse(reader.Get(key).Data, format.GetTypeFromId(key));
            // Entries that parse to null are left out, so the result can hold fewer keys than the
            // source.
            if (data != null)
                dict[key] = data;
        }

		return dict;
	}
}
