/*
 * Builds Resources paths for CSV files, hero assets, skill prefabs and CharId string assets from
 * the folder roots in Define, and loads assets by path.
 */
using UnityEngine;

using BRIVETO;
using BRIVETO.ReferenceValue;

public static class ResourceUtils
{
    public static string GetCSVPath(string name)
    {
        return Define.CSVFolder + "/" + name;
    }

    public static string GetHeroAssetPath(string name)
    {
        // A null or empty name gives an empty path instead of a bare folder path.
        if (string.IsNullOrEmpty(name))
            return string.Empty;
        
        return Define.HeroesAssetFolder + "/" + name;
    }

    public static string GetSkillAssetPath(string name)
    {
        if (string.IsNullOrEmpty(name))
            return string.Empty;

        return Define.SkillsPrefabFolder + "/" + name;
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        // Resources.Load returns null when nothing of type T exists at the path.
        T obj = Resources.Load<T>(path);
        return obj;
    }

    public static string GetCharIdAssetPath(string cardId)
    {
        // Joins cardId to the folder with a "CharId." prefix. LoadCharIdAsset builds the same path
        // and loads it.
        string fullPath = Define.CharIdAssetFolder + "/CharId." + cardId;
        return fullPath;
    }

    public static StringAsset LoadCharIdAsset(string cardId)
    {
        string fullPath = Define.CharIdAssetFolder + "/CharId." + cardId;
        StringAsset asset = Resources.Load<StringAsset>(fullPath);
        return asset;
    }
}
