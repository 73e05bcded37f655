/*
 * Gives the current time as whole milliseconds since the Unix epoch, read from the local UTC
 * clock.
 */
using System;
using UnityEngine;

namespace BRIVETO.PlayFab
{
    public static class ServerTime
    {
        private static double deltaTime;

        public static double LocalNow
        {
            get
            {
                return Math.Round((DateTime.UtcNow - dateSince1970).TotalMilliseconds);
            }
        }

        public static double Now
        {
            get
            {
                return LocalNow;
            }
        }

        /// <summary>
        /// These spans are in seconds, while Now is in milliseconds: one hour is 3,600,000 of Now's
        /// units.
        /// </summary>
        public static readonly long ONE_HOUR = 3600;
        public static readonly long ONE_MINUTE = 60;
        public static readonly long ONE_DAY = 86400;

        static readonly DateTime dateSince1970 = new DateTime(1970, 1, 1);
    }
}
