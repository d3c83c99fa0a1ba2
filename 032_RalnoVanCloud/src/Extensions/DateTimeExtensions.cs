using System;

namespace RalnoVan.Cloud.Extensions
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixTime(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - Epoch).TotalSeconds;
        }

        public static DateTime EpochSecondsToUTCTime(this double epochSeconds)
        {
            return Epoch.AddSeconds(epochSeconds);
        }
    }
}
