using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Keeps the whole scan's Wi-Fi statistics (strongest signals, unique devices) per time segment.
    /// </summary>
    public interface IGlobalWiFiStatsService
    {
        void AddDeviceToSegment(IMacAddress macAddress);
        void RemoveDeviceFromSegment(IMacAddress macAddress);
        void UpdateWiFiStats(DateTime scanDateTime);
        List<WiFiStatsTimeSegment> GetAllWiFiStatsTimeSegments();
    }
}
