using System.Collections.Generic;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;

namespace RalnoVan.Cloud.Windows.Services
{
    /// <summary>
    /// The older names the alias cache (AccessPointAliasCacheService) gives the access point
    /// metadata service and its records: the cached records are handed over as the cached aliases
    /// are imported, and the service's current records are its metadata.
    /// </summary>
    internal static class AliasOlderNames
    {
        extension(IAccessPointMetaDataService accessPointMetaDataService)
        {
            public void BuildAccessPointMetaData(List<BssidMetaData> accessPoints) => accessPointMetaDataService.ImportCachedAliases(accessPoints);

            public List<BssidMetaData> ItsNightwatchDashboardAccessPoints => accessPointMetaDataService.GetBssidMetaData();
        }

        extension(BssidMetaData)
        {
            /// <summary>A record for an access point found on this machine (not from the cloud).</summary>
            public static BssidMetaData CreateNewMetaData(ulong macAddress) => new BssidMetaData(macAddress);
        }
    }
}
