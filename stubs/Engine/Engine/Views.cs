// The engine stand-in's views: scenes and prefabs built from JSON
// {"name", "active", "tag", "layer", "components": [{"type", "enabled", "fields"}], "children": [...]}.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Engine
{
    internal static class Views
    {
        // A scene view is {"name": scene, "children": [root objects]} (or an array of root objects;
        // a top object with components is itself the one root).
        internal static List<GameObject> BuildScene(JToken view, SceneData scene)
        {
            IEnumerable<JToken> rootViews = view is JArray ? view : view["components"] != null ? new[] { view } : view["children"] ?? new JArray();
            List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
            List<GameObject> roots = rootViews.Select(v => Build((JObject)v, scene, null, pending)).ToList();
            Finish(new ViewContext { Roots = roots }, roots, pending);
            return roots;
        }

        // A prefab: inert, in no scene; registered (cached) before its fields are set, so it may refer to itself.
        internal static GameObject BuildPrefab(JObject view, Action<GameObject> register)
        {
            List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
            GameObject root = Build(view, null, null, pending);
            register(root);
            Finish(new ViewContext { Root = root }, new List<GameObject> { root }, pending);
            return root;
        }

        private static GameObject Build(JObject v, SceneData scene, Transform parent, List<KeyValuePair<Component, JObject>> pending)
        {
            GameObject go = new GameObject((string)v["name"] ?? "GameObject", scene);
            if (parent != null)
            {
                go.transform.Attach(parent);
            }
            go.SetActiveSilently(v["active"] == null || (bool)v["active"]);
            if (v["tag"] != null)
            {
                go.tag = (string)v["tag"];
            }
            if (v["layer"] != null)
            {
                go.layer = (int)v["layer"];
            }
            foreach (JToken comp in v["components"] ?? new JArray())
            {
                string typeName = (string)comp["type"];
                Type type = Serialization.FindType(typeName, typeof(Component));
                if (type == null)
                {
                    Debug.LogError("Unknown component type '" + typeName + "' on " + go.name);
                    continue;
                }
                Component c = go.AddComponentSilently(type, 0, false);
                if (c is Behaviour && comp["enabled"] != null)
                {
                    ((Behaviour)c).enabled = (bool)comp["enabled"];
                }
                if (c != null && comp["fields"] is JObject)
                {
                    pending.Add(new KeyValuePair<Component, JObject>(c, (JObject)comp["fields"]));
                }
            }
            foreach (JToken child in v["children"] ?? new JArray())
            {
                Build((JObject)child, null, go.transform, pending);
            }
            return go;
        }

        private static void Finish(ViewContext ctx, List<GameObject> roots, List<KeyValuePair<Component, JObject>> pending)
        {
            foreach (KeyValuePair<Component, JObject> p in pending)
            {
                Runtime.Guard(() => Serialization.SetFields(p.Key, p.Value, ctx, p.Key));
            }
            List<Component> all = new List<Component>();
            foreach (GameObject root in roots)
            {
                all.AddRange(root.GetComponentsInChildren<Component>(true));
            }
            foreach (Component c in all)
            {
                Placeholders.Fill(c, 0);
            }
        }
    }

    // Blank stand-ins for the game's serialized Object references left empty ("missing art is a blank
    // placeholder"), after Unity's defaults for its other serialized fields.
    internal static class Placeholders
    {
        private const int MaxDepth = 3;

        internal static void Fill(Component c, int depth)
        {
            Serialization.FillDefaults(c, 0);
            foreach (System.Reflection.FieldInfo f in Serialization.Fields(c.GetType()))
            {
                // Only the game's own fields: an empty reference of an engine component (Toggle.group) means none.
                if (f.DeclaringType.Assembly == typeof(Runtime).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    || !Serialization.IsSerialized(f) || !UnityEngine.Object.IsNull((UnityEngine.Object)f.GetValue(c)))
                {
                    continue;
                }
                try
                {
                    UnityEngine.Object value = Make(c, f.Name, f.FieldType, depth);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("No placeholder for " + c.GetType().Name + "." + f.Name + ": " + e.Message);
                }
            }
        }

        // A child object (carrying the component type) for GameObject/Component fields; a blank asset
        // for art types; nothing for data assets (ScriptableObjects) and abstract types.
        private static UnityEngine.Object Make(Component owner, string name, Type type, int depth)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || type == typeof(UnityEngine.Object) || type == typeof(Component))
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth >= MaxDepth || type == owner.GetType())
                {
                    return null;
                }
                GameObject child = new GameObject(name, (SceneData)null);
                child.transform.Attach(owner.transform);
                if (type == typeof(GameObject))
                {
                    return child;
                }
                return typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponentSilently(type, depth + 1, true);
            }
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
