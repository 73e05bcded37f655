/*
 * Detects changes in a container's master data and stores them as versioned JSON. CheckExportData
 * pulls the data object from _target through ISyncMasterdata and hashes its JSON with MD5. When
 * the hash differs from _hashCode, it bumps Version and stores a SyncJsonData, which is the data
 * plus a SyncHeaderData header, as text in _data. Both the hash and the stored text skip members
 * tagged "Server".
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

/// <summary>
/// 마스터데이터를 핸들링하는 클래스
/// </summary>
[Serializable]
public class SyncMasterdataController
{
    [ReadOnly]
    public int Version;

    [HideInInspector]
    public string _hashCode;

    [HideInInspector]
    public string _data;

    public ScriptableObject _target;

    bool uploading;

    [JsonIgnore("Server")]
    public bool forceUpdate;

    [BoxGroup("Split/Firebase"), JsonIgnore("Server"), HorizontalGroup("Split", LabelWidth = 50), LabelText("Path")]
    public string firebasePath;


    [BoxGroup("Split/Playfab"), JsonIgnore("Server")]
    public PlayFabExportTarget target;

    [BoxGroup("Split/Playfab"), JsonIgnore("Server"), LabelText("Key")]
    public string playfabPath;

    public virtual bool CheckExportData()
    {
        // _target must implement ISyncMasterdata, or this cast throws.
        var dataObj = ((ISyncMasterdata)_target).GetDataObject();

        var strategy = new BRIVETOJsonSerializerStrategy();
        strategy.IgnoreTags.Add("Server");

        // The hash covers only the data object, not the version header, so bumping Version does
        // not by itself change it.
        var currentHash = StringUtils.CalculateMD5Hash(JsonWriter.Serialize(dataObj, strategy));

        if (_hashCode != currentHash)
        {
            // Version rises before SyncJsonData is built so that the stored JSON carries the new
            // number; for example, 3 becomes 4.
            Version++;

            SyncJsonData syncData = new SyncJsonData(dataObj, Version);
            _data = syncData.ToString();
            _hashCode = currentHash;

            return true;
        }
        else
        {
            return false;
        }
    }
}

[Serializable]
public class SyncJsonData
{
    public object Data;

    public SyncHeaderData Header;

    public SyncJsonData(object data, int version)
    {
        Data = data;
        Header = new SyncHeaderData()
        {
            Version = version
        };
    }

    public override string ToString()
    {
        var strategy = new BRIVETOJsonSerializerStrategy();
        strategy.IgnoreTags.Add("Server");

        var jsonStr = JsonWriter.Serialize(this, strategy);
        return jsonStr;
    }
}

[Serializable]
public class SyncHeaderData
{
    public int Version;
}
