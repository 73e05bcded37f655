/*
 * Holds chest groups by key and flattens them into "{group key}.{index}" entries for master-data
 * export. It also parses those ids back to look up a whole group or a single chest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

public class ChestInfo_Container : SerializedScriptableObject, ISyncMasterdata
{
    public Dictionary<string, ChestInfoGroupAsset> ChestGroups;

    public SyncMasterdataController SyncController;

    public object GetDataObject()
    {
        Dictionary<string, ChestInfoAsset> dataDict = new Dictionary<string, ChestInfoAsset>();
        var chestIdKeyList = ChestGroups.Keys;

        foreach (var chestId in chestIdKeyList)
        {
            var chestInfoGroup = ChestGroups[chestId];

            for (int i = 0; i < chestInfoGroup.Data.Count; i++)
            {
                // A group keyed "box.1" with two assets yields "box.1.0" and "box.1.1", which is
                // the form GetChestInfo parses.
                var key = chestId + "." + i.ToString();
                dataDict[key] = chestInfoGroup.Data[i];
            }
        }

        return dataDict;
    }

    /// <summary>
    /// ID format
    /// {GroupId}.{ChestLevel}
    /// Example : box1.1
    /// </summary>
    /// <returns></returns>
    public ChestInfoGroupAsset GetChestInfoGroup(string id)
    {
        // Needs at least two dot-separated parts. Anything after the second is dropped, so
        // "box.1.2" finds group "box.1".
        var split = id.Split('.');
        var key = split[0] + "." + split[1];

        if (ChestGroups.ContainsKey(key))
        {
            return ChestGroups[key];
        }

        return null;
    }

    public ChestInfoAsset GetChestInfo(string id)
    {
        var split = id.Split('.');
        var key = split[0] + "." + split[1];
        // The third part is the list index. Fewer than three parts, a non-numeric index or an
        // index past the list's end throws.
        var chestIndex = int.Parse(split[2]);

        if (ChestGroups.ContainsKey(key))
        {
            return ChestGroups[key].Data[chestIndex];
        }

        return null;
    }
}
