/*
 * Declares asynchronous import of cached BSSID metadata and synchronous retrieval of the current
 * metadata list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalnoVan.Cloud.Models;

namespace RalnoVan.Cloud.Interfaces
{
    public interface IAccessPointMetaDataService
    {
        Task ImportCachedAliases(List<BssidMetaData> aliases);
        List<BssidMetaData> GetBssidMetaData();
    }
}
