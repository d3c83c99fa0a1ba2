using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Cloud.Constants;
using RalnoVan.Cloud.Extensions;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Cloud.Helpers;

using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;


namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// MEF exports this as IWebRequester. The site data and alias urls are supplied through the
    /// named imports "siteDataUrl" and "apAliasUrl".
    /// </summary>
    [Export(typeof(IWebRequester))]
    public class WebRequester : IWebRequester
    {
        /// <summary>
        /// Per-attempt timeout in milliseconds, 30000 being 30 seconds. With the proxy-less retry,
        /// one call can take up to about twice this.
        /// </summary>
        protected int _postTimeoutMs = 30000;

        private readonly IProxyConfigurationService _proxyConfigurationService;
        private readonly IAppSettingsAccessor _settingsAccessor;
        private string _apOnrampartUrl;
        private string _apAliasUrl;

        /// <summary>
        /// Constructor to be called by MEF. The import is the site info lookup url
        /// </summary>
        /// <param name="proxyConfigurationService">A proxy configuration service</param>
        /// <param name="settingsAccessor">A settings accessor</param>
        /// <param name="siteDataUrl">The url for looking up site id and log export url</param>
        /// <param name="apAliasUrl">The url for reading and writing access point aliases</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Don't need documentation because of inherited comments.")]
        [ImportingConstructor]
        public WebRequester([NotNull] IProxyConfigurationService proxyConfigurationService, IAppSettingsAccessor settingsAccessor, [Import("siteDataUrl")] string siteDataUrl, [Import("apAliasUrl")] string apAliasUrl)
        {
            _proxyConfigurationService = proxyConfigurationService;
            // The same site data url serves both the session upload (POST) and the site info
            // lookup (GET).
            _apOnrampartUrl = siteDataUrl;
            _apAliasUrl = apAliasUrl;
            _settingsAccessor = settingsAccessor;
        }

        /// <summary>
        /// Send a session close payload to the Cloud server, along with the user's auth token
        /// </summary>
        /// <param name="authToken">
        /// The authorization token to send in the request
        /// </param>
        /// <param name="teamId">
        /// The ID of the team being logged into
        /// </param>
        /// <param name="jsonPayload">
        /// a serialized user object
        /// </param>
        /// <param name="cancellationToken">
        /// token to cancel the operation
        /// </param>
        /// <returns>
        /// The response from the cloud service
        /// </returns>
        public async Task<RestResponse> SendSessionAsync([CanBeNull] string authToken, [CanBeNull] uint? teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken)
        {
            var request = InitializeRequest(authToken, Method.Post);

            // The team header is sent only for a positive id; null and 0 both leave it out, so the
            // server sees no team.
            if (teamId != null && teamId > 0)
            {
                request.AddOrUpdateParameter(CloudHeaders.TeamId, teamId, ParameterType.HttpHeader);
            }

            request.AddJsonBody(jsonPayload);
            
            return await Send(request, _apOnrampartUrl, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Send the ap-onrampart request to the server
        /// </summary>
        /// <param name="authToken">The user's auth token</param>
        /// <param name="teamId">current team</param>
        /// <param name="bssids">comma delimited list of BSSIDS</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>the response</returns>
        public async Task<RestResponse> SendSiteInfoRequestAsync([CanBeNull] string authToken, [CanBeNull] uint? teamId, [NotNull] string bssids, [NotNull] CancellationToken cancellationToken)
        {
            var headers = new Dictionary<string, string>();

            // As in SendSessionAsync, a null or zero team id sends no team header.
            if (teamId != null && teamId > 0)
            {
                // The value is converted to a string because GetAsync takes its headers as a
                // string dictionary.
                headers.Add(CloudHeaders.TeamId, teamId.Value.ToString());
            }

            // The BSSID list travels as a header rather than in the query or body, so its length
            // is bounded by the server's header size limits.
            headers.Add(CloudHeaders.Bssids, bssids);

            return await GetAsync(_apOnrampartUrl, headers, authToken, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Send the ap alias GET request to the server
        /// </summary>
        /// <param name="authToken">The user's auth token</param>
        /// <param name="teamId">current team</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>the response</returns>
        public async Task<RestResponse> SendApAliasRequestAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] CancellationToken cancellationToken)
        {
            var headers = new Dictionary<string, string>()
            {
                { CloudHeaders.TeamId, teamId.ToString() }
            };

            DebugHelper.WriteLine(String.Format("WebRequester.SendApAliasRequestAsync({0}), {1}, {2}", _apAliasUrl, teamId, (String.IsNullOrWhiteSpace(authToken)) ? "Unauthenticated" : "Authenticated"));

            var result = await GetAsync(_apAliasUrl, headers, authToken, cancellationToken).ConfigureAwait(false);

            DebugHelper.WriteLine(String.Format("WebRequester.SendApAliasRequestAsync returned {0} {1}", (int)result.StatusCode, result.ErrorMessage));

            return result;
        }

        /// <summary>
        /// Sends a request to add a new alias
        /// </summary>
        /// <param name="authToken">bearer token</param>
        /// <param name="teamId">active team id</param>
        /// <param name="jsonPayload">the post data</param>
        /// <param name="cancellationToken">optional timeout token</param>
        /// <returns>the response</returns>
        public async Task<RestResponse> SendNewAliasesAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken)
        {
            var request = InitializeRequest(authToken, Method.Post);
            // Unlike the session and site requests, the alias requests always send the team
            // header, even when the id is 0.
            request.AddOrUpdateParameter(CloudHeaders.TeamId, teamId, ParameterType.HttpHeader);
            request.AddJsonBody(jsonPayload);

            // This writes the whole JSON payload to the debug output.
            DebugHelper.WriteLine($"WebRequester.SendNewAliasesAsync({_apAliasUrl} {teamId}, {jsonPayload} {(string.IsNullOrWhiteSpace(authToken) ? "Unauthenticated" : "Authenticated")}");

            var result = await Send(request, _apAliasUrl, cancellationToken).ConfigureAwait(false);

            DebugHelper.WriteLine(String.Format("WebRequester.SendNewAliasesAsync returned {0} {1}", (int)result.StatusCode, result.ErrorMessage));

            return result;
        }

        /// <summary>
        /// Sends a request to update an alias
        /// </summary>
        /// <param name="authToken">bearer token</param>
        /// <param name="teamId">active team id</param>
        /// <param name="aliasId">the alias to update</param>
        /// <param name="jsonPayload">the post data</param>
        /// <param name="cancellationToken">optional timeout token</param>
        /// <returns>the response</returns>
        public async Task<RestResponse> SendUpdatedAliasAsync([CanBeNull] string authToken, [NotNull] uint teamId, [NotNull] long aliasId, [NotNull] string jsonPayload, [NotNull] CancellationToken cancellationToken)
        {
            var request = InitializeRequest(authToken, Method.Put);
            request.AddOrUpdateParameter(CloudHeaders.TeamId, teamId, ParameterType.HttpHeader);
            request.AddJsonBody(jsonPayload);

            // The alias id is put into the url through the CloudServiceAliasResourceWithId format
            // string, with the base alias url as its first argument and the id as its second.
            var url = String.Format(GeneralConstants.CloudServiceAliasResourceWithId, _apAliasUrl, aliasId);

            return await Send(request, url, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Determines if the provided http status code is a success code
        /// </summary>
        /// <param name="status">status code to check</param>
        /// <returns>true is the status code is a success code</returns>
        public bool IsSuccess(HttpStatusCode status)
        {
            // Only 2xx counts as success. A status of 0 from an unreachable server and 3xx
            // redirects both count as failures.
            return (int)status >= 200 && (int)status < 300;
        }

        private static RestRequest InitializeRequest(string authToken, Method httpMethod)
        {
            var request = new RestRequest { Method = httpMethod };
            // These headers are set before any caller headers, and the caller headers go through
            // AddOrUpdateParameter, so a caller header with the same name replaces the value set
            // here.
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/json");

            // Null, empty or whitespace tokens send no Authorization header, and the request goes
            // out unauthenticated.
            if (!String.IsNullOrWhiteSpace(authToken))
            {
                request.AddHeader(CloudHeaders.Authorization, CloudHeaders.BearerPrefix + authToken);
            }

            return request;
        }

        private async Task<RestResponse> GetAsync([NotNull] string apiEndpoint, [NotNull] Dictionary<string, string> headers, [CanBeNull] string authToken, [NotNull] CancellationToken cancellationToken)
        {
            var request = InitializeRequest(authToken, Method.Get);
            foreach (var header in headers)
            {
                request.AddOrUpdateParameter(header.Key, header.Value, ParameterType.HttpHeader);
            }

            var result = await Send(request, apiEndpoint, cancellationToken).ConfigureAwait(false);

            if (result.StatusCode == HttpStatusCode.Forbidden)
            {
                DebugHelper.WriteLine("WebRequester.GetAsync forbidden.");
            }
            else if (result.StatusCode == HttpStatusCode.Unauthorized || result.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
            {
                SetCanSendToCloud(true);
                DebugHelper.WriteLine($"WebRequester.GetAsync no internet. Result status code {result.StatusCode}");
            }

            return result;
        }

        /// <summary>
        /// Sends once through the configured proxy and, only when no HTTP status came back (status
        /// 0, meaning the server was never reached), sends the same request again with no proxy.
        /// Any real status, including 4xx and 5xx, is returned without a retry, so the proxy-less
        /// send happens at most once per call.
        /// </summary>
        private async Task<RestResponse> Send([NotNull] RestRequest request, [NotNull] string url, [NotNull] CancellationToken cancellationToken)
        {
            var proxy = _proxyConfigurationService.ConfigureProxy();
            var result = await Send(request, url, proxy, cancellationToken).ConfigureAwait(false);

            if ((int)result.StatusCode != 0)
            {
                return result;
            }

            return await Send(request, url, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A new RestClient is built for every attempt because the proxy and base url are fixed in
        /// the options at construction. The timeout comes from _postTimeoutMs and applies to GET,
        /// PUT and POST alike.
        /// </summary>
        private async Task<RestResponse> Send([NotNull] RestRequest request, [NotNull] string url, [CanBeNull] IWebProxy proxy, [NotNull] CancellationToken cancellationToken)
        {
            var options = new RestClientOptions(url)
            {
                Timeout = TimeSpan.FromMilliseconds(_postTimeoutMs),
                Proxy = proxy
            };
            var client = new RestClient(options);

            try
            {
                var result = await client.ExecuteAsync(request, cancellationToken).ConfigureAwait(false);

                // A status of 0 is how a transport failure shows up in the result instead of an
                // exception; the caller Send relies on this value to decide on the proxy-less
                // retry.
                if ((int)result.StatusCode == 0)
                {
                    Trace.WriteLine("WebRequester.Send could not reach " + url + ": " + result.ErrorMessage + ".");
                }
                else if ((int)result.StatusCode >= 400)
                {
                    Trace.WriteLine(String.Format("WebRequester.Send to {0} failed with status code {1}: {2}", url, (int)result.StatusCode, result.ErrorMessage));
                }

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("Failed to Send to '{0}': {1} {2}", url, ex.Message, ex));
                throw;
            }
        }

        /// <summary>
        /// Writes whether the proxy should be used into the default settings.
        /// </summary>
        /// <param name="canSend">if true, use the proxy (if any)</param>
        private void SetCanSendToCloud(bool canSend)
        {
            IAppSettingsAccessor accessor = _settingsAccessor;
            if (accessor == null)
            {
                return;
            }

            accessor.WriteDefaultSetting(SettingsNamesConstants.UseProxy, canSend);
        }
    }

}
