/*
 * Read access to a parsed JSON value: an object by key or an array by index. It is built from JSON
 * text, from data that is already parsed (a PlayFab FunctionResult, a dictionary, any object), or
 * empty. Get gives a nested reader, or null when the key or index is absent or holds null. The
 * typed getters give the type's default when absent, and Deserialize fills a class through
 * JsonParser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace BRIVETO.Json
{
    public class JsonReader
    {
        private readonly JToken _token;

        public JsonReader()
        {
            _token = new JObject();
        }

        public JsonReader(object data)
        {
            _token = ToToken(data) ?? new JObject();
        }

        /// <summary>
        /// The parsed value itself, to hand on to JsonParser.Parse or another JsonReader.
        /// </summary>
        public object Data
        {
            get { return _token; }
        }

        /// <summary>
        /// An object's keys in their JSON order; empty for anything else.
        /// </summary>
        public List<string> Keys
        {
            get
            {
                List<string> keys = new List<string>();
                JObject obj = _token as JObject;
                if (obj != null)
                {
                    foreach (JProperty property in obj.Properties())
                    {
                        keys.Add(property.Name);
                    }
                }
                return keys;
            }
        }

        /// <summary>
        /// The number of keys of an object or elements of an array; 0 for a single value.
        /// </summary>
        public int Count
        {
            get
            {
                if (_token is JObject || _token is JArray)
                {
                    return ((JContainer)_token).Count;
                }
                return 0;
            }
        }

        public bool ContainsKey(string key)
        {
            JObject obj = _token as JObject;
            return obj != null && obj.ContainsKey(key);
        }

        public JsonReader Get(string key)
        {
            JToken token = Child(key);
            return token == null ? null : new JsonReader(token);
        }

        public JsonReader Get(int index)
        {
            JToken token = Child(index);
            return token == null ? null : new JsonReader(token);
        }

        public string GetString(string key)
        {
            return (string)JsonParser.ReadValue(Child(key), typeof(string), JsType.AutoDetect);
        }

        public string GetString(int index)
        {
            return (string)JsonParser.ReadValue(Child(index), typeof(string), JsType.AutoDetect);
        }

        public int GetInt(string key)
        {
            return (int)JsonParser.ReadValue(Child(key), typeof(int), JsType.AutoDetect);
        }

        public float GetFloat(string key)
        {
            return (float)JsonParser.ReadValue(Child(key), typeof(float), JsType.AutoDetect);
        }

        public double GetDouble(string key)
        {
            return (double)JsonParser.ReadValue(Child(key), typeof(double), JsType.AutoDetect);
        }

        public bool GetBool(string key)
        {
            return (bool)JsonParser.ReadValue(Child(key), typeof(bool), JsType.AutoDetect);
        }

        public T Deserialize<T>(string key)
        {
            return JsonParser.Parse<T>(Child(key));
        }

        public T Deserialize<T>(int index)
        {
            return JsonParser.Parse<T>(Child(index));
        }

        /// <summary>
        /// Parses every key's value into T and stores it under that key, replacing what was there.
        /// </summary>
        public void ExtractToDict<T>(Dictionary<string, T> dict)
        {
            foreach (string key in Keys)
            {
                dict[key] = Deserialize<T>(key);
            }
        }

        public override string ToString()
        {
            return _token.ToString(Newtonsoft.Json.Formatting.None);
        }

        private JToken Child(string key)
        {
            JObject obj = _token as JObject;
            JToken token;
            if (obj == null || !obj.TryGetValue(key, out token) || token.Type == JTokenType.Null)
            {
                return null;
            }
            return token;
        }

        private JToken Child(int index)
        {
            JArray array = _token as JArray;
            if (array == null || index < 0 || index >= array.Count || array[index].Type == JTokenType.Null)
            {
                return null;
            }
            return array[index];
        }

        /// <summary>
        /// Turns JSON text, parsed JSON, another reader, or any object into a JSON value. Null
        /// and blank text give null. Date-like strings stay strings.
        /// </summary>
        internal static JToken ToToken(object data)
        {
            if (data == null)
            {
                return null;
            }

            JToken token = data as JToken;
            if (token != null)
            {
                return token;
            }

            JsonReader reader = data as JsonReader;
            if (reader != null)
            {
                return reader._token;
            }

            string text = data as string;
            if (text != null)
            {
                if (text.Trim().Length == 0)
                {
                    return null;
                }
                using (Newtonsoft.Json.JsonTextReader textReader = new Newtonsoft.Json.JsonTextReader(new StringReader(text)))
                {
                    textReader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
                    return JToken.ReadFrom(textReader);
                }
            }

            return JToken.FromObject(data);
        }
    }
}
