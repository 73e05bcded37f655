/*
 * Builds objects from JSON text or parsed JSON data. A class is filled member by member: public
 * fields by their own name, and any field or property marked JsonHeader (private and readonly
 * ones included) by the header's name, where "A.B" is the key B inside the object under A. Nested
 * classes, lists, arrays, dictionaries, enums (by name or number) and numbers kept as text are
 * read too. Keys the JSON lacks leave the member as it was made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using BRIVETO.Utility;
using Newtonsoft.Json.Linq;

namespace BRIVETO.Json
{
    /// <summary>
    /// Turns JSON into typed objects by reflection. Parse and JsonReader's typed getters go through
    /// ReadValue, which picks a reading by the target type and recurses for arrays, lists,
    /// dictionaries and class members. Fill walks each member's key path, and Members builds those
    /// paths once per type and caches them; JsonWriter uses the same cached members, so both
    /// directions agree on the keys. Parse, ReadValue and Members are static, and the cache is the
    /// only state they share.
    /// </summary>
    public class JsonParser
    {
        /// <summary>
        /// One readable or writable member of a class, with the JSON key path it maps to.
        /// </summary>
        internal class Member
        {
            /// <summary>
            /// Either a FieldInfo or a PropertyInfo, since Members adds no other kind; the
            /// accessors below cast on that basis.
            /// </summary>
            public MemberInfo Info;
            /// <summary>
            /// The header name split on dots, so "Resource.Gold" becomes ["Resource", "Gold"].
            /// </summary>
            public string[] Path;
            public JsType JsType;
            /// <summary>
            /// Parsing never looks at this; JsonWriter uses it to leave the member out.
            /// </summary>
            public JsonIgnoreAttribute Ignore;

            public Type ValueType
            {
                get
                {
                    FieldInfo field = Info as FieldInfo;
                    return field != null ? field.FieldType : ((PropertyInfo)Info).PropertyType;
                }
            }

            public object GetValue(object target)
            {
                FieldInfo field = Info as FieldInfo;
                return field != null ? field.GetValue(target) : ((PropertyInfo)Info).GetValue(target);
            }

            public void SetValue(object target, object value)
            {
                FieldInfo field = Info as FieldInfo;
                if (field != null)
                {
                    // Reflection sets readonly fields too, which is how readonly JsonHeader fields
                    // get filled.
                    field.SetValue(target, value);
                }
                else
                {
                    ((PropertyInfo)Info).SetValue(target, value);
                }
            }
        }

        private static readonly Dictionary<Type, List<Member>> _memberCache = new Dictionary<Type, List<Member>>();

        public static T Parse<T>(object data)
        {
            return (T)Parse(data, typeof(T));
        }

        /// <summary>
        /// Null data, blank text or a JSON null give the type's default value.
        /// </summary>
        public static object Parse(object data, Type type)
        {
            return ReadValue(JsonReader.ToToken(data), type, JsType.AutoDetect);
        }

        internal static object ReadValue(JToken token, Type type, JsType jsType)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                // A value type gets its zero value, e.g. 0 for int and false for bool, so callers
                // can unbox without a null check.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (jsType == JsType.DateTime)
            {
                // The milliseconds are converted to the member's own numeric type, e.g. long or
                // double.
                return Convert.ChangeType(ReadMilliseconds(token), type, CultureInfo.InvariantCulture);
            }
            if (jsType == JsType.ListString)
            {
                return ReadListString(token, type);
            }

            // A JToken member keeps the raw JSON as it is.
            if (typeof(JToken).IsAssignableFrom(type))
            {
                return token;
            }

            Type nullableOf = Nullable.GetUnderlyingType(type);
            if (nullableOf != null)
            {
                // A Nullable<T> is read as T; a JSON null has already returned null above.
                type = nullableOf;
            }

            JValue value = token as JValue;
            if (type == typeof(object))
            {
                return value != null ? value.Value : token;
            }
            if (type == typeof(string))
            {
                if (value == null)
                {
                    // An object or array asked for as a string gives its compact JSON text, e.g.
                    // {"a":1}.
                    return token.ToString(Newtonsoft.Json.Formatting.None);
                }
                // Numbers and booleans are written with the invariant culture, so 3.5 gives "3.5"
                // whatever the device locale.
                return value.Value is string ? (string)value.Value : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
            if (type.IsEnum)
            {
                if (value.Type == JTokenType.String)
                {
                    // Names match ignoring case: "evtpositive" gives ChatItemType.EvtPositive.
                    return Enum.Parse(type, (string)value.Value, true);
                }
                return Enum.ToObject(type, Convert.ToInt64(value.Value, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime))
            {
                // This also reads numbers kept as text: the string "12" becomes the int 12 through
                // Convert.ChangeType.
                return Convert.ChangeType(value.Value, type, CultureInfo.InvariantCulture);
            }

            // Structured data kept as JSON text, as in PlayFab user data or Firebase values.
            if (token.Type == JTokenType.String)
            {
                // The text is parsed again, so "[1,2]" read into an int array gives {1, 2}.
                token = JsonReader.ToToken((string)value.Value);
                if (token == null)
                {
                    return null;
                }
            }

            if (type.IsArray)
            {
                // Elements are read into a List of the element type first, then copied into an
                // array of the counted length.
                IList items = ReadList(token, typeof(List<>).MakeGenericType(type.GetElementType()));
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            // Dictionaries are checked before lists, so a type that is both is read as a
            // dictionary.
            if (type.IsGenericType && typeof(IDictionary).IsAssignableFrom(type))
            {
                return ReadDictionary((JObject)token, type);
            }
            if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            {
                return ReadList(token, type);
            }

            // Anything left is taken to be a class read from a JSON object.
            object target = Create(type);
            Fill(target, (JObject)token);
            return target;
        }

        /// <summary>
        /// Sets every member that the JSON object holds a value for.
        /// </summary>
        private static void Fill(object target, JObject json)
        {
            foreach (Member member in Members(target.GetType()))
            {
                JToken token = json;
                // Steps down one key per path part; a non-object part or an absent key ends with
                // null.
                for (int i = 0; i < member.Path.Length && token != null; i++)
                {
                    JObject obj = token as JObject;
                    token = obj != null ? obj[member.Path[i]] : null;
                }

                // An absent key keeps the member's current value, and so does a JSON null for a
                // value-type member; a reference member is set to null.
                if (token == null || (token.Type == JTokenType.Null && member.ValueType.IsValueType))
                {
                    continue;
                }
                member.SetValue(target, ReadValue(token, member.ValueType, member.JsType));
            }
        }

        private static object Create(Type type)
        {
            // A parameterless constructor, public or not, runs, so field initializers give
            // defaults for keys the JSON lacks.
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            // Without one the object is made with no constructor run, so its fields start at zero
            // or null.
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Reads an array, or an object's values in key order (Firebase keeps arrays that way).
        /// </summary>
        private static IList ReadList(JToken token, Type listType)
        {
            Type itemType = listType.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(listType);
            // {"0":"a","1":"b"} and ["a","b"] both give the list ["a", "b"].
            IEnumerable<JToken> items = token is JObject ? ((JObject)token).PropertyValues() : token.Children();
            foreach (JToken item in items)
            {
                list.Add(ReadValue(item, itemType, JsType.AutoDetect));
            }
            return list;
        }

        private static IDictionary ReadDictionary(JObject json, Type dictType)
        {
            Type[] args = dictType.GetGenericArguments();
            IDictionary dict = (IDictionary)Activator.CreateInstance(dictType);
            foreach (JProperty property in json.Properties())
            {
                // Keys go through ReadValue as strings, so "3" becomes 3 for an int-keyed
                // dictionary and an enum key is parsed by name.
                object key = ReadValue(new JValue(property.Name), args[0], JsType.AutoDetect);
                dict[key] = ReadValue(property.Value, args[1], JsType.AutoDetect);
            }
            return dict;
        }

        private static double ReadMilliseconds(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.String:
                    // ISO date text is handled by TimeConverter.IsoDateToDouble.
                    return TimeConverter.IsoDateToDouble((string)token);
                case JTokenType.Date:
                    DateTime date = ((DateTime)token).ToUniversalTime();
                    // A Date token holding 1970-01-01T00:00:01Z gives 1000.
                    return (date - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                default:
                    // A number is taken to be milliseconds already.
                    return (double)token;
            }
        }

        /// <summary>
        /// Accepts an array of values or one comma-separated string, e.g. "10,20,50".
        /// </summary>
        private static object ReadListString(JToken token, Type type)
        {
            List<string> list = new List<string>();
            if (token.Type == JTokenType.String)
            {
                string text = (string)token;
                // An empty string gives an empty list rather than one empty entry.
                if (text.Length > 0)
                {
                    foreach (string part in text.Split(','))
                    {
                        // Parts are trimmed, so "10, 20" gives "10" and "20".
                        list.Add(part.Trim());
                    }
                }
            }
            else
            {
                foreach (JToken item in token.Children())
                {
                    list.Add((string)ReadValue(item, typeof(string), JsType.AutoDetect));
                }
            }
            // The member's type decides between a string array and a List<string>.
            return type.IsArray ? (object)list.ToArray() : list;
        }

        /// <summary>
        /// The members JSON maps to, base class first: public fields by name, and fields or
        /// properties with a JsonHeader by its name.
        /// </summary>
        internal static List<Member> Members(Type type)
        {
            // The lock is reentrant on one thread, so the recursive call for the base type below
            // does not block.
            lock (_memberCache)
            {
                List<Member> members;
                if (_memberCache.TryGetValue(type, out members))
                {
                    return members;
                }

                // The base type's cached list is copied so the entries added for this type do not
                // change it.
                members = type.BaseType != null && type.BaseType != typeof(object)
                    ? new List<Member>(Members(type.BaseType))
                    : new List<Member>();

                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (MemberInfo info in type.GetMembers(flags))
                {
                    FieldInfo field = info as FieldInfo;
                    PropertyInfo property = info as PropertyInfo;
                    // A property counts only with both a getter and a setter and no index
                    // parameters.
                    if (field == null && (property == null || !property.CanRead || !property.CanWrite
                        || property.GetIndexParameters().Length > 0))
                    {
                        continue;
                    }
                    // Delegate fields, such as event backing fields, are never mapped.
                    if (field != null && typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }

                    JsonHeaderAttribute header = info.GetCustomAttribute<JsonHeaderAttribute>();
                    bool publicField = field != null && field.IsPublic;
                    // A public field maps by its own name; non-public fields and all properties
                    // need a JsonHeader.
                    if (header == null && !publicField)
                    {
                        continue;
                    }

                    members.Add(new Member
                    {
                        Info = info,
                        Path = (header != null ? header.Name : info.Name).Split('.'),
                        JsType = header != null ? header.JsType : JsType.AutoDetect,
                        Ignore = info.GetCustomAttribute<JsonIgnoreAttribute>()
                    });
                }

                // Each type is scanned once; later calls return this same list.
                _memberCache[type] = members;
                return members;
            }
        }
    }
}
