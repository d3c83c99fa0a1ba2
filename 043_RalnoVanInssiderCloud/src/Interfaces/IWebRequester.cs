/*
 * Defines the HTTP calls made through RestSharp. These calls look up site info by a BSSID string,
 * fetch a team's access point aliases, create new aliases, update one alias by id, and upload a
 * session as a JSON payload. Each call takes an optional auth token and a cancellation token, and
 * returns the raw response. IsSuccess judges a status code.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Properties;
using RestSharp;
using IRestResponse = RestSharp.RestResponse;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface IWebRequester
    {
        /// <summary>
        /// Here and in SendSessionAsync, teamId is nullable, while the alias calls require a team
        /// id.
        /// </summary>
        Task<IRestResponse> SendSiteInfoRequestAsync( [CanBeNull] string authToken, [CanBeNull] uint? teamId, [NotNull] string bssids, [NotNull] CancellationToken cancellationToken );

        Task<IRestResponse> SendApAliasRequestAsync( [CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] CancellationToken cancellationToken );

        Task<IRestResponse> SendNewAliasesAsync( [CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken );

        Task<IRestResponse> SendUpdatedAliasAsync( [CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] long aliasId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken );
        
        bool IsSuccess( HttpStatusCode status );

        Task<IRestResponse> SendSessionAsync( [CanBeNull] string authToken, [CanBeNull] uint? teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken );
    }
}
