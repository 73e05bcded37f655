/*
 * Asset mapping string keys to sprites, merged into ResourceCache by LoadSprites.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class SpriteDictAsset : SerializedScriptableObject
{
		public Dictionary<string, Sprite> Data;
}
