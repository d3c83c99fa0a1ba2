using System;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The lists' test of a device's first-to-last-seen span against the capture navigator's
    /// selected window.
    /// </summary>
    internal static class TimeRangeHelper
    {
        /// <summary>
        /// True when the span lies wholly before the window's start or after its end.
        /// </summary>
        public static bool IsOutsideTimeRange(DateTime firstSeen, DateTime lastSeen, DateTime startTime, DateTime endTime)
        {
            return lastSeen < startTime || firstSeen > endTime;
        }
    }
}
