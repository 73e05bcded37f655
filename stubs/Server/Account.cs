// The game server stand-in: one PlayFab player account and the data the title keeps for it.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Account
    {
        public string PlayFabId;
        public string Username;
        public string Password;
        public string DisplayName;
        // PlayFab keeps a string here; the game stores JSON in it.
        public string AvatarUrl;
        public Dictionary<string, string> UserData = new Dictionary<string, string>();
        // Key: a catalog name of DataFormat. Value: a JSON object of records keyed by their id.
        public Dictionary<string, string> ReadOnlyData = new Dictionary<string, string>();
        // Data the client never sees (the tutorial step).
        public Dictionary<string, string> InternalData = new Dictionary<string, string>();
        public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        // Character id -> that character's read-only data.
        public Dictionary<string, Dictionary<string, string>> Characters = new Dictionary<string, Dictionary<string, string>>();

        // A record id names its catalog by its first part: "Army.Attack.1" lives in "Army".
        public static string CatalogOf(string recordId)
        {
            int dot = recordId.IndexOf('.');
            return dot < 0 ? recordId : recordId.Substring(0, dot);
        }

        public JObject GetCatalog(string catalog)
        {
            string text;
            if (ReadOnlyData.TryGetValue(catalog, out text) && !string.IsNullOrEmpty(text))
            {
                return JObject.Parse(text);
            }
            return new JObject();
        }

        public void SetCatalog(string catalog, JObject records)
        {
            ReadOnlyData[catalog] = records.ToString(Formatting.None);
        }

        public JToken GetRecord(string recordId)
        {
            return GetCatalog(CatalogOf(recordId))[recordId];
        }

        public void SetRecord(string recordId, JToken value)
        {
            string catalog = CatalogOf(recordId);
            JObject records = GetCatalog(catalog);
            records[recordId] = value;
            SetCatalog(catalog, records);
        }

        // Seeds may write data values as plain JSON; PlayFab keeps strings, so they become JSON text.
        public static Account FromSeed(JObject json)
        {
            json = (JObject)json.DeepClone();
            Stringify(json, "AvatarUrl");
            StringifyValues(json["UserData"] as JObject);
            StringifyValues(json["ReadOnlyData"] as JObject);
            StringifyValues(json["InternalData"] as JObject);
            JObject characters = json["Characters"] as JObject;
            if (characters != null)
            {
                foreach (JProperty character in characters.Properties())
                {
                    StringifyValues(character.Value as JObject);
                }
            }
            return json.ToObject<Account>();
        }

        internal static void StringifyValues(JObject values)
        {
            if (values == null)
            {
                return;
            }
            foreach (JProperty property in values.Properties())
            {
                Stringify(values, property.Name);
            }
        }

        static void Stringify(JObject owner, string key)
        {
            JToken value = owner[key];
            if (value != null && value.Type != JTokenType.String && value.Type != JTokenType.Null)
            {
                owner[key] = value.ToString(Formatting.None);
            }
        }
    }
}
