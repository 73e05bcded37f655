/*
 * Holds the static format map built from the DataFormat title data and uses it to turn a catalog's
 * JSON into objects keyed by entry id. LoadFormat must run before LoadToDict, which throws
 * otherwise. A catalog with no format gives null, and entries with no resolvable type or a null
 * parse result are left out.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;

public class ServerDataReader
{
    public static Dictionary<string, ServerDataFormat> FormatMap { get; private set; }

    public static bool FormatInitilized
    {
        get
        {
            return FormatMap != null;
        }
    }

    /// <summary>
    /// Replaces the whole map. Each top-level key is a catalog name, and its value is that
    /// catalog's fragment-to-type table.
    /// </summary>
    public static void LoadFormat(string data)
    {
        ServerDataReader.FormatMap = new Dictionary<string, ServerDataFormat>();

        JsonReader reader = new JsonReader(data);

        foreach (string key in reader.Keys)
        {
            ServerDataReader.FormatMap[key] = new ServerDataFormat(reader.Get(key).Data);
        }
    }

    public static Dictionary<string, object> LoadToDict(string dataKey, string stringData)
    {
        if (!FormatInitilized)
            throw new Exception("Format Map not init");

        if (!ServerDataReader.FormatMap.ContainsKey(dataKey))
        {
            UnityEngine.Debug.LogWarning("Do not contains format for key: " + dataKey);
            return null;
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
        ServerDataFormat dataFormat = ServerDataReader.FormatMap[dataKey];
        JsonReader reader = new JsonReader(stringData);

        foreach (string key in reader.Keys)
        {

            Type type = dataFormat.GetTypeFromId(key);

            if (type == null)
            {
                UnityEngine.Debug.LogWarning("can't parse data id = " + key);
                continue;
            }

            object obj = JsonParser.Parse(reader.Get(key).Data, dataFormat.GetTypeFromId(key));
            if (obj != null)
            {
                dict[key] = obj;
            }
        }

        return dict;
    }

}
