/*
 * Base for server records whose Id is a dotted key. Class and Type return the first and second
 * parts, so "Resource.Gold" gives "Resource" and "Gold", and both return null for a null or empty
 * Id.
 */
using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using UnityEngine;

[System.Serializable]
public class BaseServerData
{
    [JsonIgnore(""), HideInInspector] public string Id;

    virtual public string Class { get { return GetClass(Id); } }
    virtual public string Type { get { return GetType(Id); } }

    public static string GetClass(string id) { if (string.IsNullOrEmpty(id)) return null; var keys = id.Split('.'); return keys[0]; }
    public static string GetType(string id) { if (string.IsNullOrEmpty(id)) return null; var keys = id.Split('.'); return keys[1]; }

}
