/*
 * Declares the asynchronous web calls for site info, access point alias fetch, alias creation and
 * update, and session upload. Each call takes a cancellation token and returns a
 * RalnoVanWebResponse. A status-code success check sits alongside the calls.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Cloud.Interfaces
{
    public interface IRalnoVanWiFiInfoService
    {
        /// <summary>
        /// The team id is nullable here and in SendSessionAsync, but the alias calls require one.
        /// The BSSIDs arrive as one string, not a list.
        /// </summary>
        Task<RalnoVanWebResponse> SendSiteInfoRequestAsync(
            [CanBeNull] string authToken,
            [CanBeNull] uint? teamId,
            [NotNull] string bssids,
            [NotNull] CancellationToken cancellationToken
        );
        Task<RalnoVanWebResponse> SendApAliasRequestAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] CancellationToken cancellationToken);
        Task<RalnoVanWebResponse> SendNewAliasesAsync(
            [CanBeNull] string authToken,
            [NotNull] uint teamId,
            [NotNull] string jsonPayload,
            [NotNull] CancellationToken cancellationToken
        );
        
        Task<RalnoVanWebResponse> SendUpdatedAliasAsync(
            [CanBeNull] string authToken,
            [NotNull] uint teamId,
            [NotNull] long aliasId,
            [NotNull] string jsonPayload,
            [NotNull] CancellationToken cancellationToken
        );

        /// <summary>
        /// Takes an HttpStatusCode and reports whether it counts as success.
        /// </summary>
        bool IsSuccess(HttpStatusCode status);

        Task<RalnoVanWebResponse> SendSessionAsync(
            [CanBeNull] string authToken,
            [CanBeNull] uint? teamId,
            [NotNull] string jsonPayload,
            [NotNull] CancellationToken cancellationToken
        );
    }
}
