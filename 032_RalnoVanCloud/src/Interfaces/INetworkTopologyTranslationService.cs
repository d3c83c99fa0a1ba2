using System.Collections.Generic;
using RalnoVan.Cloud.Models;
using NetworkTopologyAccessPoint = RalnoVan.Inssider.Cloud.Models.NetworkTopologyAccessPoint;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Cloud.Interfaces
{
    /// <summary>
    /// Builds the access point list either from the chosen SSID or from a site's stored topology.
    /// </summary>
    public interface INetworkTopologyTranslationService
    {
        void InitializeWithSelectedNetwork(string ssid);
        void InitializeWithRampartTopology([NotNull] SiteInfo siteInfo);
        /// <summary>
        /// Gets the network topology access points.
        /// </summary>
        /// <returns>A collection of network topology access points.</returns>
        [NotNull]
        List<NetworkTopologyAccessPoint> GetItsNetworkTopologyAccessPoints();

        /// <summary>
        /// Maps each known BSSID, as an unsigned number, to its display name.
        /// </summary>
        Dictionary<ulong, string> GetAllBssids();
    }
}
