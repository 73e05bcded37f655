// The engine stand-in's Instantiate: a deep copy of a GameObject hierarchy and its components' field
// values, references inside the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Engine
{
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        internal static UnityEngine.Object Instantiate(UnityEngine.Object original, Transform parent, bool worldPositionStays)
        {
            if (UnityEngine.Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<UnityEngine.Object, UnityEngine.Object> map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                UnityEngine.Object asset = (UnityEngine.Object)Serialization.Create(original.GetType());
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<UnityEngine.Object, UnityEngine.Object> pair in new List<KeyValuePair<UnityEngine.Object, UnityEngine.Object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyComponent((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.Attach(parent);
                // With worldPositionStays only the world position is carried over, and rotation
                // and scale keep the source's local values under the new parent. Unity keeps the
                // clone's world rotation and scale as well.
                if (worldPositionStays)
                {
                    copy.transform.position = source.transform.position;
                }
            }
            else
            {
                copy.MoveToScene(Runtime.ActiveScene);
                // Without a parent the copy gets the source's world position but keeps its local
                // rotation, whereas Unity gives the clone the original's world rotation too. The
                // two differ only when the source sits under a rotated parent.
                copy.transform.localPosition = source.transform.position;
            }
            if (copy.IsActiveLive)
            {
                Runtime.Activate(copy);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            GameObject copy = new GameObject(source.name, (SceneData)null);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            ((RectTransform)ct).anchoredPosition = ((RectTransform)st).anchoredPosition;
            ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.ComponentList)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.Children)
            {
                if (!child.gameObject._destroyed)
                {
                    CloneTree(child.gameObject, map).transform.Attach(ct);
                }
            }
            return copy;
        }

        private static void CopyComponent(Component source, Component copy, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            if (source is Behaviour)
            {
                ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
            }
            CopyFields(source, copy, map);
            List<PersistentCall> calls = Serialization.CallsOf(source);
            foreach (PersistentCall call in calls ?? new List<PersistentCall>())
            {
                UnityEngine.Object target;
                PersistentCall moved = new PersistentCall
                {
                    Field = call.Field,
                    Target = map.TryGetValue(call.Target, out target) ? (GameObject)target : call.Target,
                    Method = call.Method,
                    Arg = call.Arg,
                };
                object evt = call.Field.GetValue(copy);
                if (evt == null)
                {
                    evt = Serialization.Create(call.Field.FieldType);
                    call.Field.SetValue(copy, evt);
                }
                Serialization.Remember(copy, moved);
                Serialization.Bind(evt, moved);
            }
        }

        // Game classes copy their serialized fields, as Unity does; the stand-ins' own types copy all
        // but [NonSerialized] ones. Events, delegates and what holds other objects (not [Serializable])
        // are not copied: the copy keeps what its constructor made.
        private static void CopyFields(object source, object copy, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Runtime).Assembly;
            foreach (FieldInfo f in Serialization.Fields(source.GetType()))
            {
                if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || (!engineType && !Serialization.IsSerialized(f)) || f.IsInitOnly && !engineType)
                {
                    continue;
                }
                object value = CopyValue(f.GetValue(source), map, 0);
                if (value != Skip)
                {
                    f.SetValue(copy, value);
                }
            }
        }

        private static object CopyValue(object v, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            Type t = v.GetType();
            UnityEngine.Object o = v as UnityEngine.Object;
            if (o != null)
            {
                UnityEngine.Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (v is string || t.IsPrimitive || t.IsEnum || v is decimal || t.Assembly == typeof(Runtime).Assembly && t.IsValueType)
            {
                return v;
            }
            if (v is Delegate || Serialization.IsEvent(t) || depth > 10)
            {
                return Skip;
            }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e == Skip)
                    {
                        return Skip;
                    }
                    a.SetValue(e, i);
                }
                return a;
            }
            if (v is IList && t.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object c = CopyValue(e, map, depth + 1);
                    if (c == Skip)
                    {
                        return Skip;
                    }
                    list.Add(c);
                }
                return list;
            }
            if (v is IDictionary && t.IsGenericType)
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    object c = CopyValue(e.Value, map, depth + 1);
                    if (c == Skip)
                    {
                        return Skip;
                    }
                    dict[e.Key] = c;
                }
                return dict;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Serialization.Create(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
