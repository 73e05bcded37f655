/*
 * Turns date-time strings into milliseconds since the Unix epoch in UTC, the unit of
 * ServerTime.Now. IsoDateToDouble treats the parsed value as local time and uses the current time
 * when parsing fails. TotalTicks reads a date without a zone as UTC and gives 0 when the string is
 * no date.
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

        /// <summary>
        /// For example "2024-05-01T10:00:00Z" (a battle log id, a maintenance date) gives
        /// 1714557600000.
        /// </summary>
        public static double TotalTicks(string dateStr) {
            DateTime date;
            if (!DateTime.TryParse(dateStr, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date))
                return 0;

            return (date - dateSince1970).TotalMilliseconds;
        }
    }
}
