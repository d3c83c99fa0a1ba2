/*
 * Sends site-info GET requests and snapshot-session POST requests, with JSON, to the one site-data
 * URL injected through MEF. Both public methods build their request with CreateRestRequest, which
 * sets POST and a Bearer header; the GET path then switches the method to GET. Every request first
 * goes out through the proxy from the proxy configuration service. If no HTTP status comes back,
 * the same request is sent once more without that proxy. A new RestClient is built for each
 * attempt so the proxy setting can change between attempts.
 */
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Local.Cloud.Interfaces;
using RestSharp;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.Local.Cloud.Services
{
    /// <summary>
    /// WebRequester constructs and sends an HTTP request to web servers.
    /// </summary>
    [Export(typeof(IWebRequester))]
    [Export( typeof(WebRequester))]
    public class WebRequester : IWebRequester
    {
        private string _siteDataUrl;
        readonly IProxyConfigurationService _proxyConfigurationService;
        /// <summary>
        /// 60,000 ms, or 60 seconds, is applied as the client timeout for every request, both GET
        /// and POST.
        /// </summary>
        private readonly int _postTimeoutMs = 60000;

        /// <summary>
        /// Remote Web Requester constructor
        /// </summary>
        /// <param name="proxyConfigurationService">A proxy configuration service</param>
        /// <param name="siteDataUrl">The site data URL to communicate with</param>
        [ImportingConstructor]
        public WebRequester(IProxyConfigurationService proxyConfigurationService, [Import("siteDataUrl")] string siteDataUrl)
        {
            _proxyConfigurationService = proxyConfigurationService;
            _siteDataUrl = siteDataUrl;
        }

        /// <summary>
        /// Sends the site info request asynchronously.
        /// </summary>
        /// <param name="authToken">The authentication token.</param>
        /// <param name="teamId">The team identifier.</param>
        /// <param name="bssids">The bssids.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The RestResponse</returns>
        public async Task<RestResponse> SendSiteInfoRequestAsync([CanBeNull]string authToken, [CanBeNull]uint? teamId, [NotNull]string bssids, [NotNull]CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>();

            // A null or zero team id leaves team_id out of the query.
            if (teamId != null && teamId > 0)
            {
                parameters.Add("team_id", teamId.Value.ToString());
            }

            // An empty or whitespace-only BSSID string leaves the signature parameter out.
            if(!string.IsNullOrWhiteSpace(bssids))
            {
                parameters.Add("signature", bssids);
            }

            return await SendGetRequestAsync(_siteDataUrl, parameters, authToken, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends a session as a POST request asynchronously.
        /// </summary>
        /// <param name="authToken">The authentication token.</param>
        /// <param name="teamId">The team identifier.</param>
        /// <param name="jsonPayload">The JSON payload.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The RestResponse</returns>
        public async Task<RestResponse> SendSessionAsync([CanBeNull]string authToken, [CanBeNull]uint? teamId, [NotNull] string jsonPayload, [NotNull]CancellationToken cancellationToken)
        {
            var request = CreateRestRequest(authToken);

            if (teamId != null && teamId > 0)
            {
                // The team id goes in the query string because the body holds the JSON payload.
                request.AddParameter("team_id", teamId.Value, ParameterType.QueryString);
            }

            // With ParameterType.RequestBody, the name "application/json" serves as the body's
            // content type.
            request.AddParameter("application/json", jsonPayload, ParameterType.RequestBody);

            return await SendRequestWithProxyRetryAsync(request, _siteDataUrl, cancellationToken).ConfigureAwait(false);
        }

        private async Task<RestResponse> SendGetRequestAsync([NotNull] string url, [NotNull] Dictionary<string,string> parameters, [CanBeNull] string authToken, [NotNull]CancellationToken cancellationToken)
        {
            var request = CreateRestRequest(authToken);
            // This must come after CreateRestRequest, which sets every request to POST.
            request.Method = Method.Get;
            
            foreach (var parameter in parameters)
            {
                request.AddQueryParameter(parameter.Key, parameter.Value);
            }
            
            RestResponse ret = await SendRequestWithProxyRetryAsync(request, url, cancellationToken).ConfigureAwait(false);

            // The 422, 401 and 403 responses are only traced and are still returned, so callers
            // must check StatusCode themselves.
            if (ret.StatusCode == (System.Net.HttpStatusCode)422) //422
            {
                System.Diagnostics.Trace.TraceInformation("422 while attempting to get site info.");
            }
            else if(ret.StatusCode == System.Net.HttpStatusCode.Unauthorized || ret.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                System.Diagnostics.Trace.TraceInformation($"{ret.StatusCode} while attempting to get site info.");
            }
            return ret;
        }
        private static RestRequest CreateRestRequest(string authToken)
        {
            var request = new RestRequest { Method = Method.Post };
            request.AddHeader("Accept", "application/json");
            // A null token adds up to the header value "Bearer " with nothing after it.
            request.AddHeader("Authorization", "Bearer " + authToken);
            return request;
        }

        private async Task<RestResponse> SendRequestWithProxyRetryAsync([NotNull] RestRequest request, [NotNull]string url, [NotNull]CancellationToken cancellationToken)
        {
            var proxy = _proxyConfigurationService.ConfigureProxy();
            RestResponse response = await SendRequestWithProxyAsync(request, url, proxy, cancellationToken).ConfigureAwait(false);
            // A status of 0 means RestSharp got no HTTP response, such as a connection failure or
            // timeout. Any real status, including an error like 500, is returned without a retry.
            if (response.StatusCode != 0)
            {
                return response;
            }

            // The same RestRequest object is sent again with no explicit proxy. If ConfigureProxy
            // returned null, both attempts use the same settings.
            response = await SendRequestWithProxyAsync(request, url, null, cancellationToken).ConfigureAwait(false);
            return response;
        }

        private async Task<RestResponse> SendRequestWithProxyAsync([NotNull] RestRequest request, [NotNull]string url, [CanBeNull]System.Net.IWebProxy proxy, [NotNull]CancellationToken cancellationToken)
        {
            // The timeout is built as a TimeSpan of _postTimeoutMs milliseconds.
            var options = new RestClientOptions(url)
            {
                Proxy = proxy,
                Timeout = new TimeSpan(0, 0, 0, 0, _postTimeoutMs)
            };

            var client = new RestClient(options);
            return await client.ExecuteAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
