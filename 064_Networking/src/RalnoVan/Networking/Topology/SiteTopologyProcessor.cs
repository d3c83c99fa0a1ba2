using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Networking.Topology
{
    /// <summary>
    /// Picks the radios of the site's networks that the observations are made on.
    /// </summary>
    public static class SiteTopologyProcessor
    {
        /// <summary>
        /// The BSSIDs the network holds, keyed by address: the model places each BSSID under one
        /// ESSID, so each radio is observed under one network.
        /// </summary>
        public static IDictionary<ulong, IBssidDetails> PreferedHierarchyObservationBssids(IEssidDetails essid)
        {
            return essid.ItsBssidCollection;
        }

        /// <summary>
        /// The details of the BSSIDs given by address.
        /// </summary>
        public static IEnumerable<IBssidDetails> ItsBssidDetails(this IDictionary<ulong, IBssidDetails> bssids)
        {
            return bssids.Values;
        }
    }
}
