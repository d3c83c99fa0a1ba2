using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// The access points and starred networks that make up the site being surveyed.
    /// </summary>
    public interface ISiteTopologyService
    {
        bool ItsSiteLockedFlag { get; }
        ConcurrentDictionary<int, IAccessPointDetails> ItsAccessPointCollection { get; }
        List<IEssidDetails> ItsStarredNetworks { get; }
        IReadOnlyList<NetworkGroup> ItsStarredNetworkGroups { get; }
        IEnumerable<IApRadioDetails> GetStarredRadios();
        void InitializeFromRampart(ConcurrentDictionary<int, IAccessPointDetails> accessPointCollection);
        void InitializeWithSsidList(List<string> ssidList);
        void LockSiteSelection();
        void UnlockSiteSelection();
        void SetAllowedBssidsFilter(HashSet<string> allowedBssids);
        bool TryAddBssidInSiteTopology(IBssidDetails bssidDetails);
    }
}
