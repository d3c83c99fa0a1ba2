/*
 * Declares asynchronous import of cached aliases as BSSID metadata and retrieval of the current
 * BSSID metadata list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface IAccessPointMetaDataService
    {
        Task ImportCachedAliases(List<BssidMetaData> aliases);
        List<BssidMetaData> GetBssidMetaData();
    }
}
