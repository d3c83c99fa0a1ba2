using System;

namespace RalnoVan.Infrastructure.Helpers
{
    public static class DateTimeExtensions
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds from 1970-01-01 UTC; a local time is taken to UTC first.
        /// </summary>
        public static long MillisecondsSinceEpoch(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - Epoch).TotalMilliseconds;
        }
    }
}
