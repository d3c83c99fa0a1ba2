/*
 * Declares the two asynchronous cloud calls, each returning a RestSharp response. The token and
 * team id are optional, while the string payload and the cancellation token are required.
 */
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;
using RestSharp;

namespace RalnoVan.Local.Cloud.Interfaces
{
    public interface IWebRequester
    {
        Task<RestResponse> SendSiteInfoRequestAsync([CanBeNull] string? authToken, [CanBeNull] uint? teamId, [NotNull] string bssids, [NotNull] CancellationToken cancellationToken);

        Task<RestResponse> SendSessionAsync([CanBeNull] string? authToken, [CanBeNull] uint? teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken);
    }
}
