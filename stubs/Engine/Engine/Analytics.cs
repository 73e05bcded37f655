// The engine stand-in's analytics log: what the GameAnalytics, AppsFlyer and Facebook stand-ins
// record instead of sending; each event is printed as one line "[analytics] <sdk> <event> <values>".
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Engine
{
    public static class Analytics
    {
        // Every event recorded since the start, oldest first.
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public static void Record(string sdk, string name, params object[] values)
        {
            var recorded = new AnalyticsEvent(sdk, name, values.Where(v => v != null).Select(Format).ToList());
            Events.Add(recorded);
            // Printed whatever the game's own log switch says, as the SDKs send whatever it says.
            Runtime.Out.WriteLine("[analytics] " + recorded);
        }

        private static string Format(object value)
        {
            if (value is IDictionary<string, string> texts)
            {
                return string.Join(" ", texts.Select(p => p.Key + "=" + p.Value));
            }
            if (value is IDictionary<string, object> objects)
            {
                return string.Join(" ", objects.Select(p => p.Key + "=" + Format(p.Value)));
            }
            if (value is IEnumerable<string> list)
            {
                return string.Join(",", list);
            }
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public sealed class AnalyticsEvent
    {
        public AnalyticsEvent(string sdk, string name, IList<string> values)
        {
            Sdk = sdk;
            Name = name;
            Values = values;
        }

        public string Sdk { get; }
        public string Name { get; }
        public IList<string> Values { get; }

        public override string ToString()
        {
            var parts = new List<string> { Sdk, Name };
            parts.AddRange(Values.Where(v => v.Length > 0));
            return string.Join(" ", parts);
        }
    }
}
