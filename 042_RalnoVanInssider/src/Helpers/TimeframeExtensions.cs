using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Helpers
{
    public static class TimeframeExtensions
    {
        /// <summary>
        /// Each option's integer value is read as a number of seconds and the smallest option at or
        /// above secs is taken. Anything above FifteenMinutes maps to OneHour, even past an hour.
        /// </summary>
        public static TimeframeOption ToTimeframe(this int secs)
        {
            if (secs <= (int)TimeframeOption.None)
            {
                return TimeframeOption.None;
            }
            if (secs <= (int)TimeframeOption.OneMinute)
            {
                return TimeframeOption.OneMinute;
            }
            if (secs <= (int)TimeframeOption.FiveMinutes)
            {
                return TimeframeOption.FiveMinutes;
            }
            // Values between FiveMinutes and FifteenMinutes fall through to the final return.
            if (secs > (int)TimeframeOption.FifteenMinutes)
            {
                return TimeframeOption.OneHour;
            }

            return TimeframeOption.FifteenMinutes;
        }
    }
}
