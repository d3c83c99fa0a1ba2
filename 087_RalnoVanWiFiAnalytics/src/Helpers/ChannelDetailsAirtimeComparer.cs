using RalnoVan.WiFi.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace RalnoVan.WiFiAnalytics.Helpers
{
    public class ChannelDetailsAirtimeComparer : IComparer<IChannelDetails>
    {
        /// <summary>
        /// Sorts in ascending order of airtime percentage; channels whose airtime
        /// differs by less than three percentage points compare as equal.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(IChannelDetails x, IChannelDetails y)
        {
            // Null channels sort before any non-null channel.
            if (x == null)
            {
                if (y == null) { return 0; }
                else { return -1; }
            }
            else
            {
                if (y == null) { return 1; }
                // Values are scaled by 100 and truncated before comparing. For example, 0.125 and
                // 0.149 become 12 and 14, a difference of 2, so they compare equal.
                int AirtimeDif = ((int)(x.ItsAirTimePercentage * 100)) - ((int)(y.ItsAirTimePercentage * 100));
                if (Math.Abs(AirtimeDif) < 3)
                {
                    return 0;
                }
                if (x.ItsAirTimePercentage > y.ItsAirTimePercentage)
                    return 1;
                return -1;
            }
        }
    }
}
