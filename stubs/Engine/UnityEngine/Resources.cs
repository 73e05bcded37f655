// Stand-in for Unity's Resources and TextAsset: data assets, views, text and controllers from JSON
// files under Engine.Runtime.ResourcesDir; art is a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Engine;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return _bytes; } }
    }

    /// <summary>
    /// Unity's LoadAsync, UnloadAsset and UnloadUnusedAssets are not in this stub.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".bytes" };
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        internal static void ClearCache() { _cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            path = path.Replace('\\', '/').Trim('/');
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = LoadView(path);
                return prefab == null ? null : prefab.GetComponent(type);
            }
            if (type == typeof(GameObject))
            {
                return LoadView(path);
            }
            if (type == typeof(TextAsset))
            {
                return LoadText(path);
            }
            if (typeof(RuntimeAnimatorController).IsAssignableFrom(type))
            {
                return LoadController(path);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return LoadAsset(path, type);
            }
            if (type == typeof(Object))
            {
                JObject json = ReadJson(path);
                if (json == null)
                {
                    return LoadText(path);
                }
                // In Unity, an untyped Load of a .json file gives a TextAsset. Here a file shaped
                // like a view, a controller or a typed asset gives a GameObject, a
                // RuntimeAnimatorController or a ScriptableObject instead.
                return IsView(json) ? LoadView(path) : json["states"] != null ? LoadController(path)
                    : json["$type"] != null ? (Object)LoadAsset(path, typeof(ScriptableObject)) : LoadText(path);
            }
            return Art(path, type);
        }

        // Every asset of the type in the folder and its subfolders.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            string root = Runtime.ResourcesDir;
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir))
            {
                return found.ToArray();
            }
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            HashSet<string> seen = new HashSet<string>();
            foreach (string file in files)
            {
                string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (seen.Add(rel))
                {
                    T asset = Load(rel, typeof(T)) as T;
                    if (asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }

        private static string FileOf(string path, string extension)
        {
            string file = Path.Combine(Runtime.ResourcesDir, path + extension);
            return File.Exists(file) ? file : null;
        }

        private static JObject ReadJson(string path)
        {
            string file = FileOf(path, ".json");
            if (file == null)
            {
                return null;
            }
            JToken token = JToken.Parse(File.ReadAllText(file));
            return token as JObject;
        }

        private static bool IsView(JObject json) { return json["components"] != null || json["children"] != null; }

        private static string NameOf(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        private static bool Cached(string key, out Object asset) { return _cache.TryGetValue(key, out asset); }

        private static GameObject LoadView(string path)
        {
            Object cached;
            if (Cached("view:" + path, out cached))
            {
                return (GameObject)cached;
            }
            JObject json = ReadJson(path);
            if (json == null || !IsView(json))
            {
                return null;
            }
            return Views.BuildPrefab(json, root =>
            {
                root.name = NameOf(path);
                _cache["view:" + path] = root;
            });
        }

        private static ScriptableObject LoadAsset(string path, Type type)
        {
            Object cached;
            if (Cached("asset:" + path, out cached))
            {
                return type.IsInstanceOfType(cached) ? (ScriptableObject)cached : null;
            }
            JObject json = ReadJson(path);
            if (json == null || IsView(json))
            {
                return null;
            }
            Type actual = type;
            if (json["$type"] != null)
            {
                actual = Serialization.FindType((string)json["$type"], typeof(ScriptableObject));
                if (actual == null || !type.IsAssignableFrom(actual))
                {
                    return null;
                }
            }
            if (actual.IsAbstract)
            {
                return null;
            }
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(actual, true);
            asset.name = NameOf(path);
            _cache["asset:" + path] = asset;
            Runtime.Guard(() => Serialization.SetFields(asset, json, null, null));
            Serialization.FillDefaults(asset, 0);
            asset.Wake();
            return asset;
        }

        private static TextAsset LoadText(string path)
        {
            Object cached;
            if (Cached("text:" + path, out cached))
            {
                return (TextAsset)cached;
            }
            foreach (string extension in TextExtensions)
            {
                string file = FileOf(path, extension);
                if (file != null)
                {
                    TextAsset text = new TextAsset(File.ReadAllBytes(file));
                    text.name = NameOf(path);
                    _cache["text:" + path] = text;
                    return text;
                }
            }
            return null;
        }

        private static RuntimeAnimatorController LoadController(string path)
        {
            Object cached;
            if (Cached("controller:" + path, out cached))
            {
                return (RuntimeAnimatorController)cached;
            }
            JObject json = ReadJson(path);
            if (json == null)
            {
                return null;
            }
            RuntimeAnimatorController controller = new RuntimeAnimatorController(json);
            controller.name = NameOf(path);
            _cache["controller:" + path] = controller;
            return controller;
        }

        /// <summary>
        /// For any other type with a public parameterless constructor, this gives a blank object
        /// named after the path, even when no file is there. Unity returns null when no asset
        /// exists at the path.
        /// </summary>
        private static Object Art(string path, Type type)
        {
            Object cached;
            string key = type.FullName + ":" + path;
            if (Cached(key, out cached))
            {
                return cached;
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            Object art = (Object)Activator.CreateInstance(type);
            art.name = NameOf(path);
            _cache[key] = art;
            return art;
        }
    }
}
