/*
 * Declares cancellable asynchronous calls that each return a RestSharp response: site info lookup
 * by BSSIDs, access point alias fetch, alias creation and update, and session upload.
 */
using RalnoVan.Infrastructure.Properties;
using RestSharp;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.Cloud.Interfaces
{
    public interface IWebRequester
    {
        /// <summary>
        /// Unlike the alias calls, teamId is nullable here, so a site info request may carry no
        /// team.
        /// </summary>
        Task<RestResponse> SendSiteInfoRequestAsync([CanBeNull] string authToken, [CanBeNull] uint? teamId, [NotNull] string bssids, [NotNull] CancellationToken cancellationToken);
        Task<RestResponse> SendApAliasRequestAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] CancellationToken cancellationToken);
        Task<RestResponse> SendNewAliasesAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken);

        /// <summary>
        /// aliasId selects the existing alias that the JSON payload updates.
        /// </summary>
        Task<RestResponse> SendUpdatedAliasAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] long aliasId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken); 
        /// <summary>
        /// Lets callers judge a returned status code as success or failure.
        /// </summary>
        bool IsSuccess(HttpStatusCode status);

        Task<RestResponse> SendSessionAsync([CanBeNull] string authToken, [CanBeNull] uint? teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken);
 
    }
}
