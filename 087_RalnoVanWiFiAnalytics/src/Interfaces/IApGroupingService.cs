using System.Collections.Concurrent;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Finds the access point that a BSSID belongs to.
    /// </summary>
    public interface IApGroupingService
    {
        int? GetMachingAccessPoint(ConcurrentDictionary<int, IAccessPointDetails> accessPoints, IBssidDetails bssidDetails);
    }
}
