/*
 * Formats numbers with digit groups and durations in compact units. It picks Russian unit letters
 * when the translator's current language is Russian.
 */
using System;
using BRIVETO.Localization;
using UnityEngine;

namespace BRIVETO.Utility {
    public static class Formatter {
        public static string NumberToString(long number, string digitGroupingSymbol = " ") {
            string s1 = number.ToString();
            string s2 = string.Empty;
            // Peels off three digits at a time from the right, so 1234567 becomes "1 234 567".
            while (s1.TrimStart('-').Length > 3) {
                s2 = digitGroupingSymbol + s1.Substring(s1.Length - 3) + s2;
                s1 = s1.Substring(0, s1.Length - 3);
            }
            s2 = s1 + s2;

            return s2.Trim();
        }

        /// <summary>
        /// Durations are counted in seconds.
        /// </summary>
        public static readonly long ONE_MINUTE = 60;
        public static readonly long ONE_HOUR = 60*ONE_MINUTE;
        public static readonly long ONE_DAY = 24*ONE_HOUR;

        /// <summary>
        /// Indexes into the unit arrays, which list day, hour, minute and second in that order.
        /// </summary>
        private static readonly int H = 1;
        private static readonly int M = 2;
        private static readonly int S = 3;

        private static readonly int D = 0;

        public static string TimeToString(double second) {
            // Fractions are floored and negative values become 0.
            long totalSecond = (long) Mathf.Floor((float) second);
            if (totalSecond < 0)
                totalSecond = 0;

            string output = string.Empty;
            long day = 0;
            long hour = 0;
            long minute = 0;
            long second2 = 0;
            string[] timeFormat;

            if (Translator.Default.CurrentLanguage == SystemLanguage.Russian.ToString()) {
                timeFormat = GetRussianTimeFormat();
            } else {
                timeFormat = GetMetricTimeFormat();
            }
            
            // Only the two largest units are shown, and the comparisons are strict. For example,
            // 90061 s gives "1d 1h", exactly 86400 s falls to the hour branch as "24h", and
            // exactly 3600 s gives "60m".
            if (totalSecond > ONE_DAY) {
                day = totalSecond/ONE_DAY;
                hour = (totalSecond%ONE_DAY)/ONE_HOUR;
                output = output + day + timeFormat[D];
                if (hour > 0) {
                    output = output + " " + hour + timeFormat[H];
                }
            } else if (totalSecond > ONE_HOUR) {
                hour = totalSecond/ONE_HOUR;
                minute = (totalSecond%ONE_HOUR)/ONE_MINUTE;
                output = output + hour + timeFormat[H];
                if (minute > 0) {
                    output = output + " " + minute + timeFormat[M];
                }
            } else {
                minute = totalSecond/ONE_MINUTE;
                second2 = totalSecond%ONE_MINUTE;
                // Zero parts are left out, so 0 s gives an empty string and 45 s gives "45s" once
                // the leading space is trimmed.
                if (minute > 0) {
                    output = output + minute + timeFormat[M];
                }
                if (second2 > 0) {
                    output = output + " " + second2 + timeFormat[S];
                }
            }
            return output.Trim();
        }

        public static string DeleteNameSuffix(string name) {
            // Null or empty names get a fixed default; all others go through
            // GameUtils.GetRealDisplayName.
            if (string.IsNullOrEmpty(name))
                return "Young Prince";

            return GameUtils.GetRealDisplayName(name);
        }

        private static string[] GetMetricTimeFormat() {
            var format = new[] { "d", "h", "m", "s" };
            return format;
        }

        private static string[] GetRussianTimeFormat() {
            var format = new[] { "д", "ч", "м", "с" };
            return format;
        }
    }
}
