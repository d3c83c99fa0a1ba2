/*
 * Declares importing cloud client aliases, marking given aliases as sent to the cloud, and listing
 * client cloud metadata.
 */
using System.Collections.Generic;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface IClientMetaDataCloudService
    {
        void ImportCloudAliases(List<ClientCloudMetaData> metadataList);
        void MarkAliasesSentToCloud(List<ClientCloudMetaData> metadataList);

        List<ClientCloudMetaData> GetClientMetaData();
    }
}
