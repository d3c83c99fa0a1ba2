/*
 * Declares import of cloud client metadata, marking entries as sent, reading the metadata list,
 * and a settable session-info property.
 */
using System.Collections.Generic;
using RalnoVan.Cloud.Models;

namespace RalnoVan.Cloud.Interfaces
{
    public interface IClientMetaDataCloudService
    {
        void ImportCloudAliases(List<ClientCloudMetaData> metadataList);
        void MarkAliasesSentToCloud(List<ClientCloudMetaData> metadataList);
        List<ClientCloudMetaData> GetClientMetaData();
        ClientMetaDataSessionInfo SessionInfo { get; set; }
    }
}
