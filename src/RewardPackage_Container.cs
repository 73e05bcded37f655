/*
 * Keeps reward packages and exposes them by asset name, both as an export dictionary and through a
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

public class RewardPackage_Container : SerializedScriptableObject, ISyncMasterdata
{
    public List<RewardPackageAsset> Packages;

    public SyncMasterdataController SyncController;

    public object GetDataObject()
    {
        var dict = new Dictionary<string, RewardPackageAsset>();

        foreach (var item in Packages)
        {
            dict[item.name] = item;
        }

        return dict;
    }

    /// <summary>
    /// 패키지를 꺼내오기
    /// </summary>
    public RewardPackageAsset GetPackage(string id)
    {
        // Linear scan that returns the first match, whereas GetDataObject keeps the last package
        // for a repeated name. No match returns null.
        foreach (var package in Packages)
        {
            if (package.name == id)
            {
                return package;
            }
        }

        return null;
    }
}
