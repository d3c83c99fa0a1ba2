/*
 * Extension method that buckets a second count into a TimeframeOption by comparing it with the
 * enum members' integer values from smallest to largest.
 */
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Helpers
{
    public static class TimeframeExtensions
    {
        /// <summary>
        /// Each check returns the first option whose integer value is at least secs, so the checks
        /// must stay in ascending order. An input at or below None's value returns None.
        /// </summary>
        public static TimeframeOption ToTimeframe(this int secs)
        {
            if (secs <= (int)TimeframeOption.None)
            {
                return TimeframeOption.None;
            }
            if (secs <= (int)TimeframeOption.ThirtySec)
            {
                return TimeframeOption.ThirtySec;
            }
            if (secs <= (int)TimeframeOption.OneMinute)
            {
                return TimeframeOption.OneMinute;
            }
            if (secs <= (int)TimeframeOption.TwoMin)
            {
                return TimeframeOption.TwoMin;
            }
            if (secs <= (int)TimeframeOption.FiveMinutes)
            {
                return TimeframeOption.FiveMinutes;
            }
            if (secs <= (int)TimeframeOption.TenMin)
            {
                return TimeframeOption.TenMin;
            }
            // Values between TenMin and FifteenMinutes fall through to the final return.
            if (secs > (int)TimeframeOption.FifteenMinutes)
            {
                // Any input above FifteenMinutes maps to OneHour with no upper limit checked, so
                // OneHour is an open-ended top bucket.
                return TimeframeOption.OneHour;
            }

            return TimeframeOption.FifteenMinutes;
        }
    }
}
