/*
 * Declares two initializers, one from an SSID string and one from a non-null SiteInfo, and two
 * queries. The queries return a non-null list of topology access points and a ulong-keyed string
 * dictionary of BSSIDs.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface INetworkTopologyTranslationService
    {
         void InitializeWithSelectedNetwork(string ssid);
        void InitializeWithRampartTopology([NotNull]SiteInfo siteInfo);

        [NotNull]
        List<NetworkTopologyAccessPoint> GetItsNetworkTopologyAccessPoints();

        Dictionary<ulong, string> GetAllBssids();
    }
}
