/*
 * Parses a date-time string into milliseconds since the Unix epoch in UTC. The parsed value is
 * treated as local time, and the current time is used when parsing fails.
 */
using System;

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
    }
}
