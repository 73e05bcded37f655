/*
 * Writes objects as JSON text that JsonParser reads back. A class is written as an object of its
 * public fields and its JsonHeader members under the header names, a dotted name nesting the
 * value; members marked JsonIgnore are left out as the strategy says. Dictionaries become objects,
 * other collections arrays, enums their numbers, and DateTime members ISO date strings in UTC.
 */
using System;
using System.Collections;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace BRIVETO.Json
{
    /// <summary>
    /// Turns objects into compact JSON text. ToToken picks a form by the value's kind and recurses
    /// into dictionaries, collections and class members. Class members come from
    /// JsonParser.Members, so the same keys and dotted paths are used in both directions, and the
    /// strategy decides which JsonIgnore members are dropped.
    /// </summary>
    public class JsonWriter
    {
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string Serialize(object obj, BRIVETOJsonSerializerStrategy strategy = null)
        {
            return ToToken(obj, JsType.AutoDetect, strategy).ToString(Newtonsoft.Json.Formatting.None);
        }

        private static JToken ToToken(object value, JsType jsType, BRIVETOJsonSerializerStrategy strategy)
        {
            if (value == null)
            {
                return JValue.CreateNull();
            }

            // A DateTime member holds milliseconds, so 1000 is written as
            // "1970-01-01T00:00:01.000Z"; a string value is written as given.
            if (jsType == JsType.DateTime && !(value is string))
            {
                DateTime date = _epoch.AddMilliseconds(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                return new JValue(date.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture));
            }

            JToken token = value as JToken;
            if (token != null)
            {
                // The token is copied, so the caller's token does not become part of the new tree.
                return token.DeepClone();
            }

            Type type = value.GetType();
            if (type.IsEnum)
            {
                // Enums are written as numbers, which JsonParser reads back through Enum.ToObject.
                return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (value is string || type.IsPrimitive || value is decimal || value is DateTime)
            {
                return new JValue(value);
            }

            // Checked before IEnumerable because a dictionary is enumerable too; keys become
            // invariant-culture strings.
            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                JObject obj = new JObject();
                foreach (DictionaryEntry entry in dict)
                {
                    obj[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToToken(entry.Value, JsType.AutoDetect, strategy);
                }
                return obj;
            }

            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                JArray array = new JArray();
                foreach (object item in items)
                {
                    array.Add(ToToken(item, JsType.AutoDetect, strategy));
                }
                return array;
            }

            JObject json = new JObject();
            foreach (JsonParser.Member member in JsonParser.Members(type))
            {
                if (member.Ignore != null && member.Ignore.Ignores(strategy))
                {
                    continue;
                }

                JObject parent = json;
                // Missing parents are created on the way down, so "Resource.Gold" and
                // "Resource.Wood" end up in one "Resource" object.
                for (int i = 0; i < member.Path.Length - 1; i++)
                {
                    // Anything at that key that is not an object is replaced by a new object.
                    JObject child = parent[member.Path[i]] as JObject;
                    if (child == null)
                    {
                        child = new JObject();
                        parent[member.Path[i]] = child;
                    }
                    parent = child;
                }
                parent[member.Path[member.Path.Length - 1]] = ToToken(member.GetValue(value), member.JsType, strategy);
            }
            return json;
        }
    }
}
