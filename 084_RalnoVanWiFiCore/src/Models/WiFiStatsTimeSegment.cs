using System;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One step of the overall Wi-Fi statistics: the two strongest powers heard (null when none),
    /// when it was last updated and how many devices it held.
    /// </summary>
    public class WiFiStatsTimeSegment : TimeSegment
    {
        public DateTime StartDateTime { get; set; }

        public DateTime UpdateDateTime { get; set; }

        public int? PeakPower { get; set; }

        public int? MinimumPower { get; set; }

        public int NumberOfUniqueDevices { get; set; }
    }
}
