// The game server stand-in: Firebase Realtime Database as one in-memory JSON tree.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Database
    {
        const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";

        readonly object _gate;
        JObject _root;
        long _pushCount;

        public Database(object gate, JObject root)
        {
            _gate = gate;
            _root = root ?? new JObject();
            Prune(_root);
        }

        // Raised after every write, with the written path ("" for the root).
        public event Action<string> Changed;

        public static string[] Split(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // A copy of the value at path, or null when nothing is stored there.
        public JToken Get(string path)
        {
            lock (_gate)
            {
                JToken node = _root;
                foreach (string key in Split(path))
                {
                    node = ChildOf(node, key);
                    if (node == null)
                    {
                        return null;
                    }
                }
                return node.DeepClone();
            }
        }

        // Stores value at path; null (or an empty object) removes what was there.
        public void Set(string path, JToken value)
        {
            lock (_gate)
            {
                Write(Split(path), value);
            }
            Changed?.Invoke(path ?? string.Empty);
        }

        // A new child key that sorts after every earlier one: 8 characters of time, 12 of a count.
        public string PushKey()
        {
            lock (_gate)
            {
                long count = ++_pushCount;
                long time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
                var key = new StringBuilder();
                key.Append(Encode(time, 8));
                key.Append(Encode(count, 12));
                return key.ToString();
            }
        }

        public JObject ToJson()
        {
            lock (_gate)
            {
                return (JObject)_root.DeepClone();
            }
        }

        static string Encode(long value, int length)
        {
            var chars = new char[length];
            for (int i = length - 1; i >= 0; i--)
            {
                chars[i] = PushChars[(int)(value % 64)];
                value /= 64;
            }
            return new string(chars);
        }

        static JToken ChildOf(JToken node, string key)
        {
            JObject obj = node as JObject;
            if (obj != null)
            {
                return obj[key];
            }
            JArray array = node as JArray;
            int index;
            if (array != null && int.TryParse(key, out index) && index >= 0 && index < array.Count)
            {
                return array[index];
            }
            return null;
        }

        void Write(string[] parts, JToken value)
        {
            value = value == null ? null : value.DeepClone();
            if (value != null)
            {
                Prune(value);
            }
            if (parts.Length == 0)
            {
                _root = value as JObject ?? new JObject();
                return;
            }

            var trail = new List<JObject> { _root };
            JObject node = _root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                JToken child = node[parts[i]];
                JObject next = child as JObject;
                if (next == null)
                {
                    if (IsEmpty(value))
                    {
                        return;
                    }
                    next = AsObject(child as JArray);
                    node[parts[i]] = next;
                }
                node = next;
                trail.Add(node);
            }

            string last = parts[parts.Length - 1];
            if (IsEmpty(value))
            {
                node.Remove(last);
            }
            else
            {
                node[last] = value;
            }

            // Firebase keeps no empty objects: drop the parents the removal emptied.
            for (int i = trail.Count - 1; i > 0; i--)
            {
                if (trail[i].Count == 0)
                {
                    trail[i - 1].Remove(parts[i - 1]);
                }
            }
        }

        // A list written earlier becomes an object keyed by index once something is written below
        // it; a leaf value there is replaced.
        static JObject AsObject(JArray array)
        {
            var obj = new JObject();
            if (array != null)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    obj[i.ToString()] = array[i].DeepClone();
                }
            }
            return obj;
        }

        static bool IsEmpty(JToken value)
        {
            return value == null || value.Type == JTokenType.Null || (value is JContainer && !value.HasValues);
        }

        // Drops null values and the empty objects they leave.
        static void Prune(JToken value)
        {
            JObject obj = value as JObject;
            if (obj == null)
            {
                return;
            }
            foreach (JProperty property in new List<JProperty>(obj.Properties()))
            {
                Prune(property.Value);
                if (IsEmpty(property.Value))
                {
                    property.Remove();
                }
            }
        }
    }
}
