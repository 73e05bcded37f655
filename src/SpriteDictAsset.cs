/*
 * Serialized mapping of sprite names to sprites that ResourceCache.LoadSprites merges into its
 * cache.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class SpriteDictAsset : SerializedScriptableObject 
{
    public Dictionary<string, Sprite> Data;
}
