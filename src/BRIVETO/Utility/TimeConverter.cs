/*
 * Parses a date-time string into milliseconds since the Unix epoch in UTC. IsoDateToDouble treats
 * the parsed value as local time and uses the current time when parsing fails; TotalTicks reads it
 * as UTC and gives 0.
 */
using System;
using System.Globalization;

namespace BRIVETO.Utility {
    public static class TimeConverter {
        private static readonly DateTime dateSince1970 = new DateTime(1970, 1, 1);

        public static double IsoDateToDouble(string timeStr) {
            DateTime nowDate;
            if (!DateTime.TryParse(timeStr, out nowDate))
                nowDate = DateTime.Now;

            DateTime nowDatetime = TimeZone.CurrentTimeZone.ToUniversalTime(nowDate);
            return (nowDatetime - dateSince1970).TotalMilliseconds;
        }

        // A date without a zone counts as UTC; a string that is no date gives 0.
        public static double TotalTicks(string timeStr) {
            DateTime date;
            if (!DateTime.TryParse(timeStr, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
                return 0;

            return (date - dateSince1970).TotalMilliseconds;
        }
    }
}
