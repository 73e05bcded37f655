// Stand-in for Firebase's Firebase.Database.DataSnapshot: a copy of the data at one place.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DataSnapshot
    {
        readonly JToken _value;

        internal DataSnapshot(string key, JToken value)
        {
            Key = key;
            _value = value;
        }

        public string Key { get; private set; }

        public bool Exists
        {
            get { return _value != null; }
        }

        // As Firebase gives it: Dictionary<string, object>, List<object>, long, double, string or bool.
        public object Value
        {
            get { return ToValue(_value); }
        }

        // In the query's order.
        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                foreach (KeyValuePair<string, JToken> child in Listeners.ChildrenOf(_value))
                {
                    yield return new DataSnapshot(child.Key, child.Value);
                }
            }
        }

        public DataSnapshot Child(string path)
        {
            JToken node = _value;
            string[] parts = Server.Database.Split(path);
            foreach (string key in parts)
            {
                node = node == null ? null : Listeners.ChildOf(node, key);
            }
            return new DataSnapshot(parts.Length == 0 ? Key : parts[parts.Length - 1], node);
        }

        // A string keeps its quotes, as JSON does; no data gives null.
        public string GetRawJsonValue()
        {
            return _value == null ? null : _value.ToString(Formatting.None);
        }

        static object ToValue(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            switch (token.Type)
            {
                // An object whose keys are "0", "1", "2" stays a Dictionary<string, object> in
                // this stub, whereas Firebase gives such array-like data back as a List<object>.
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = ToValue(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (JToken item in token)
                    {
                        list.Add(ToValue(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return (long)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                    return null;
            }
            return (string)token;
        }
    }
}
