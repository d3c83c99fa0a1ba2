using System;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.AdapterData.Services
{
    /// <summary>
    /// Fills the traffic figures of a BSSID read from a snapshot, which holds no packets.
    /// </summary>
    public static class AnalyticsEstimator
    {
        /// <summary>
        /// Counts the BSSID as heard once, at the snapshot time, with the signal the snapshot gives.
        /// </summary>
        public static void UpdateAnalytics(BssidDetails bssid, DateTime referenceDate, DateTime timestamp)
        {
            bssid.AddPacket(timestamp, bssid.Rssi);
        }
    }
}
