/*
 * Static cache of sprites and prefabs keyed by name. Sprites are merged in from SpriteDictAsset
 * files loaded through Resources, and Create clones a prefab looked up in the object dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRIVETO.Json;

public static class ResourceCache
{
		private static Dictionary<string, GameObject> __objDict;

		/// <summary>
		/// Both dictionaries are created on first access, so callers never get null from either
		/// property.
		/// </summary>
		public static Dictionary<string, GameObject> ObjectDict {
				get {
						if (__objDict == null)
								__objDict = new Dictionary<string, GameObject> ();
						return __objDict;
				}
		}

		private static Dictionary<string, Sprite> __spriteDict;

		public static Dictionary<string, Sprite> SpriteDict {
				get {
						if (__spriteDict == null)
								__spriteDict = new Dictionary<string, Sprite> ();
						return __spriteDict;
				}
		}

		public static void LoadSprites (string path)
		{
				var asset = Resources.Load<SpriteDictAsset>(path);
				LoadSpriteDict(asset.Data);
		}

		public static void LoadAllObjects (string path)
		{
		}

		/// <summary>
		/// Empty keys are skipped, and a key already present keeps its first sprite and is logged
		/// unless overwritten is true, which LoadSprites never passes.
		/// </summary>
		private static void LoadSpriteDict (Dictionary<string, Sprite> group, bool overwritten = false)
		{
				var dict = (IDictionary<string, Sprite>)group;
				foreach (string key in dict.Keys) {
						if (key == string.Empty || key == null) {
								continue;
						}
						if (!SpriteDict.ContainsKey (key) || overwritten) {
								SpriteDict [key] = dict [key];
						} else if (!overwritten) {
								Debug.LogFormat ("Sprite {0} has already loaded", key);
						}
				}
		}

		/// <summary>
		/// A missing name logs an error and returns a new empty GameObject rather than null; a
		/// found name returns a fresh instance, never the cached prefab itself.
		/// </summary>
		public static GameObject Create (string prefabName)
		{
				if (ObjectDict.ContainsKey (prefabName)) {
						GameObject prefab = __objDict [prefabName];
						return GameObject.Instantiate (prefab) as GameObject;
				} else {
						Debug.LogError ("No matching runtime prefab found with name: " + prefabName);
						return new GameObject ();
				}
		}
}
