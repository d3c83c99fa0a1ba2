using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// The older names the alias service (AccessPointMetaDataCloudService) calls the cloud, the
    /// signed-in user, the legacy alias file and the alias cache file by: the alias calls take the
    /// user's credential and the selected team's id, as the session calls do.
    /// </summary>
    internal static class CloudServiceOlderNames
    {
        extension(IRalnoVanWiFiInfoService wiFiInfoService)
        {
            public Task<RalnoVanWebResponse> GetAliasesFromCloudAsync(string authToken, uint teamId, CancellationToken cancellationToken)
                => wiFiInfoService.SendApAliasRequestAsync(authToken, teamId, cancellationToken);

            public Task<RalnoVanWebResponse> PostAliasesAsync(string authToken, uint teamId, string jsonPayload, CancellationToken cancellationToken)
                => wiFiInfoService.SendNewAliasesAsync(authToken, teamId, jsonPayload, cancellationToken);

            public Task<RalnoVanWebResponse> UpdateAliasAsync(string authToken, uint teamId, long aliasId, string jsonPayload, CancellationToken cancellationToken)
                => wiFiInfoService.SendUpdatedAliasAsync(authToken, teamId, aliasId, jsonPayload, cancellationToken);

            public bool IsHttpSuccessCode(HttpStatusCode status) => wiFiInfoService.IsSuccess(status);
        }

        extension(RalnoVanWebResponse response)
        {
            public HttpStatusCode webStatusCode => response.StatusCode;
        }

        extension(User user)
        {
            /// <summary>The user's credential for the cloud calls; null for a guest.</summary>
            public string Username => user.GetUserCookie();

            /// <summary>The id of the user's selected team; 0 without one.</summary>
            public uint PartnerId => user.ItsSelectedTeam?.GetId() ?? 0;
        }

        extension(ILegacyApAliasService legacyApAliasService)
        {
            public bool IsAvailable => legacyApAliasService.ItsHasLegacyAliasFileFlag;

            public Dictionary<ulong, string> GetALlBssidsfromLegacyAlias() => legacyApAliasService.GetLegacyApAliases();
        }

        extension(ApMetaDataFileCacheService fileCache)
        {
            public List<BssidMetaData> GetApAliasCollection() => fileCache.LoadMetaDataFile();

            public void SetApAliasCollection(IEnumerable<BssidMetaData> aliases) => fileCache.SaveMetaDataFile(aliases);
        }
    }
}
