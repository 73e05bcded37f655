/*
 * Maps id fragments to type names for one data catalog, so ServerDataReader can tell which class
 * each entry parses into. GetTypeFromId returns the type of the first map key found inside the id,
 * in dictionary enumeration order, and otherwise the "Default" type.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using UnityEngine;

public class ServerDataFormat
{
    public ServerDataFormat()
    {
        this.TypeMap = new Dictionary<string, string>();
    }

    public ServerDataFormat(object formatJson)
    {
        this.TypeMap = new Dictionary<string, string>();
        var json = new JsonReader(formatJson);
        foreach (string key in json.Keys)
        {
            this.TypeMap[key] = json.GetString(key);
        }
    }

    public Dictionary<string, string> TypeMap { get; private set; }

    public Type DefaultType
    {
        get
        {
            if (TypeMap.ContainsKey("Default"))
                return System.Type.GetType(TypeMap["Default"]);

            else return null;
        }
    }

    /// <summary>
    /// Example: with keys "Card" and "Default", the id "Card.Knight" resolves through "Card". A
    /// single-entry map skips the search and returns DefaultType. Type.GetType gives null for a
    /// name it cannot resolve.
    /// </summary>
    public Type GetTypeFromId(string id)
    {
        if (this.TypeMap.Count == 1)
            return this.DefaultType;

        foreach (string key in this.TypeMap.Keys)
        {
            if (id.IndexOf(key) != -1)
                return System.Type.GetType(this.TypeMap[key]);
        }

        return this.DefaultType;
    }
}
