/*
 * Keeps process-wide dictionaries of sprites and prefabs, keyed by name. Both are created on first
 * access. LoadSprites merges a sprite dictionary asset into the sprite cache, and the first sprite
 * loaded under a name wins. Create clones a prefab registered in ObjectDict. It never returns
 * null: an unknown name logs an error and gives a new empty GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ResourceCache
{
    static Dictionary<string, GameObject> __objDict;
    static Dictionary<string, Sprite> __spriteDict;

    public static Dictionary<string, GameObject> ObjectDict
    {
        get
        {
            if(__objDict == null)
                __objDict = new Dictionary<string, GameObject>();
            return __objDict;
        }
    }

    public static Dictionary<string, Sprite> SpriteDict
    {
        get
        {
            if(__spriteDict == null)
                __spriteDict = new Dictionary<string, Sprite>();
            return __spriteDict;
        }
    }

    public static void LoadSprites(string path)
    {
        SpriteDictAsset asset = Resources.Load<SpriteDictAsset>(path);
        // The asset at path must exist, or reading Data throws. Passing false keeps sprites
        // already cached under the same names.
        LoadSpriteDict(asset.Data, false);
    }

    public static void LoadAllObjects(string path)
    {
        foreach (GameObject prefab in Resources.LoadAll<GameObject>(path))
            ObjectDict[prefab.name] = prefab;
    }

    private static void LoadSpriteDict(Dictionary<string, Sprite> group, bool overwritten = false)
    {
        IDictionary<string, Sprite> Dictionary = group;

        foreach(var name in Dictionary.Keys)
        {
            // An empty name is skipped so it cannot become a cache key.
            if(name == string.Empty || name == null)
                continue;

            // A new name is always added. An existing name is replaced only when overwritten is
            // true. Otherwise the old sprite stays and a message is logged.
            if(!SpriteDict.ContainsKey(name) || overwritten)
            {
                SpriteDict[name] = Dictionary[name];
            }
            else if(overwritten == false)
            {
                Debug.LogFormat("Sprite {0} has already loaded", name);
            }
        }
    }

    public static GameObject Create(string prefabName)
    {
        if(ObjectDict.ContainsKey(prefabName))
        {
            // Reading the field directly is valid here because the ObjectDict call in the
            // condition has already created the dictionary.
            GameObject prefab = __objDict[prefabName];

            return GameObject.Instantiate(prefab);
        }
        else
        {
            Debug.LogError("No matching runtime prefab found with name: " + prefabName);
        }

        // This is the fallback for unknown names: an empty object placed in the active scene.
        return new GameObject();
    }
    
}
