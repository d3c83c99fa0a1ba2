using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// Service for accessing the WiFi info endpoints
    /// </summary>
    [Export(typeof(IRalnoVanWiFiInfoService))]
    public class RalnoVanWiFiInfoService : IRalnoVanWiFiInfoService
    {
        private readonly IProxyConfigurationService _proxyConfigurationService;
        private readonly IAppSettingsAccessor _settingsAccessor;
        private string _siteBaseUrl;
        private string _alias;
        protected int _postTimeoutMs = 30000;

        /// <summary>
        /// Consutructor for the service
        /// </summary>
        /// <param name="proxyConfigurationService"> interface to the shared proxy configuration</param>
        /// <param name="settingsAccessor"> interface to the shared appsettings file</param>
        /// <param name="siteDataUrl">the string url of the remote site to post to</param>
        /// <param name="apAliasUrl">the string url of the base ap alias endpoint</param>
        [ImportingConstructor]
        public RalnoVanWiFiInfoService([NotNull] IProxyConfigurationService proxyConfigurationService,
                                        IAppSettingsAccessor settingsAccessor,
                                        [Import("siteDataUrl")] string siteDataUrl,
                                        [Import("apAliasUrl")] string apAliasUrl)
        {
            _proxyConfigurationService = proxyConfigurationService;
            _settingsAccessor = settingsAccessor;
            _siteBaseUrl = siteDataUrl;
            _alias = apAliasUrl;
        }

        /// <summary>
        /// Get the set of alias (one for each bssid provided)
        /// </summary>
        /// <param name="authToken">the auth token in Bearer format</param>
        /// <param name="teamId">the team id</param>
        /// <param name="bssids">BSSIDs to pass on as query parameters</param>
        /// <param name="cancellationToken">for cancelling the service call</param>
        /// <returns></returns>
        public async Task<RalnoVanWebResponse> SendSiteInfoRequestAsync(string authToken, uint? teamId, string bssids, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>();

            // A teamId of null or 0 leaves the parameter out entirely, rather than sending
            // teamId=0.
            if (teamId != null && teamId > 0)
            {
                parameters["teamId"] = teamId.ToString();
            }
            parameters["bssids"] = bssids;

            return await SendRequestAsync(_siteBaseUrl, parameters, authToken, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the request to obtain a set of aliases
        /// </summary>
        /// <param name="authToken">the auth token to use for this​ request</param>
        /// <param name="teamId">the team id to which the requested AP aliases belong</param>
        /// <param name="cancellationToken">for cancellation of service call</param>
        /// <returns></returns>
        public async Task<RalnoVanWebResponse> SendApAliasRequestAsync(string authToken, uint teamId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                {"teamId", teamId.ToString()},
            };

            return await SendRequestAsync(_alias, parameters, authToken, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// sends the post request to obtain site data
        /// </summary>
        /// <param name="authToken">the auth token in Bearer format</param>
        /// <param name="teamId">the team id</param>
        /// <param name="jsonPayload">json payload with bssids in a property named 'bssids'</param>
        /// <param name="cancellationToken">for cancelling the service call</param>
        /// <returns></returns>
        public async Task<RalnoVanWebResponse> SendSessionAsync(string authToken, uint? teamId, string jsonPayload, CancellationToken cancellationToken)
        {
            var url = _siteBaseUrl;
            var parameters = new Dictionary<string, string>();

            if (teamId != null && teamId > 0)
            {
                parameters["teamId"] = teamId.ToString();
            }
            // Posts to the same URL as SendSiteInfoRequestAsync, but sends the bssids in the JSON
            // body instead of the query string.
            return await SendRequestAsync(HttpMethod.Post, url, parameters, authToken, jsonPayload, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the request to register new aliases
        /// </summary>
        /// <param name="authToken">the auth token to use for this​ request</param>
        /// <param name="teamId">the team id to which the requested AP aliases belong</param>
        /// <param name="jsonPayload">the payload of new aliases to get registered to the account</param>
        /// <param name="cancellationToken">for cancellation of service call</param>
        /// <returns></returns>
        public async Task<RalnoVanWebResponse> SendNewAliasesAsync(string authToken, uint teamId, string jsonPayload, CancellationToken cancellationToken)
        {
            var url = _alias;

            var parameters = new Dictionary<string, string>
            {
                {"teamId", teamId.ToString()},
            };

            return await SendRequestAsync(HttpMethod.Post, url, parameters, authToken, jsonPayload, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the request to update AP aliases
        /// </summary>
        /// <param name="authToken">the auth token to use for this​ request</param>
        /// <param name="teamId">the team id to which the AP aliases belong</param>
        /// <param name="aliasId">The id of the alias to be updated</param>
        /// <param name="jsonPayload">the payload of update aliases to get registered to the account</param>
        /// <param name="cancellationToken">for cancellation of service call</param>
        /// <returns></returns>
        public async Task<RalnoVanWebResponse> SendUpdatedAliasAsync(string authToken, uint teamId, long aliasId, string jsonPayload, CancellationToken cancellationToken)
        {
            // The alias id is appended as a path segment, for example a base of ".../aliases" with
            // an id of 42 becomes ".../aliases/42", before the teamId query is added.
            var url = string.Format("{0}/{1}", _alias, aliasId);

            var parameters = new Dictionary<string, string>
            {
                {"teamId", teamId.ToString()}
            };

            // PUT is built from its name because this framework's HttpMethod has no Put property.
            return await SendRequestAsync(new HttpMethod("PUT"), url, parameters, authToken, jsonPayload, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// returns true if successful results
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool IsSuccess(HttpStatusCode status)
        {
            // Accepts exactly the 2xx range. For example, 204 is true and 304 is false. This
            // matches IsSuccessStatusCode, which is used to fill the responses.
            return (int)status >= 200 && (int)status < 300;
        }

        /// <summary>
        /// Constructs, sends, and handles the response of a get request
        /// </summary>
        /// <param name="url">the base url wihout teh query string appended</param>
        /// <param name="parameters">a a dictionary of key value pairs that can be appended to a url as query params</param>
        /// <param name="authToken">the authorization token to use in the request</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<RalnoVanWebResponse> SendRequestAsync(string url,
                                                                 Dictionary<string, string> parameters,
                                                                 string authToken,
                                                                 CancellationToken cancellationToken)
        {
            var fullUrl = BuildQueryString(url, parameters);
            return await SendRequestAsync(HttpMethod.Get, fullUrl, authToken, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Constructs, sends, and handles the response of a request with a payload
        /// </summary>
        /// <param name="method">the http method type</param>
        /// <param name="url">the base url wihout teh query string appended</param>
        /// <param name="parameters">a a dictionary of key value pairs that can be appended to a url as query params</param>
        /// <param name="authToken">the authorization token to use in the request</param>
        /// <param name="jsonPayload">the string of the payload formatted as JSON</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<RalnoVanWebResponse> SendRequestAsync(HttpMethod method, string url, Dictionary<string, string> parameters, string authToken, string jsonPayload, CancellationToken cancellationToken)
        {
            var fullUrl = BuildQueryString(url, parameters);
            return await SendRequestAsync(method, fullUrl, authToken, jsonPayload, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Helper method to building the request string from a given url and dictionary
        /// </summary>
        /// <param name="url">the url to be queried</param>
        /// <param name="parameters">a dictionary of the parameters as key-value pairs</param>
        /// <returns></returns>
        private Uri BuildQueryString(string url, Dictionary<string, string> parameters)
        {
            // With no parameters, the URL is used unchanged, so any query it already contains is
            // kept.
            if ((parameters == null || parameters.Count == 0))
            {
                return new Uri(url);
            }
            var builder = new UriBuilder(url);
            var query = new StringBuilder();
            foreach (var parameter in parameters)
            {
                if (query.Length > 0)
                {
                    query.Append("&");
                }
                // The order of the parameters follows the dictionary's enumeration order. A null
                // value encodes as an empty string, giving "bssids=".
                query.Append(WebUtility.UrlEncode(parameter.Key) + "=" + WebUtility.UrlEncode(parameter.Value));
            }

            // Assigning Query replaces any query string already in the base url. Keys and values
            // are URL-encoded, so a bssids value like "a,b" is sent as "bssids=a%2Cb".
            builder.Query = query.ToString();
            return builder.Uri;
        }

        /// <summary>
        /// Sends the request through the configured proxy, retrying without a proxy
        /// when no response was received
        /// </summary>
        /// <param name="method">the http method type</param>
        /// <param name="fullUrl">the fully qualified request string</param>
        /// <param name="authToken">the auth token in Bearer format</param>
        /// <param name="jsonPayload">the json payload placed in the body</param>
        /// <param name="cancellationToken">for cancelling the service call</param>
        /// <returns></returns>
        private async Task<RalnoVanWebResponse> SendRequestAsync(HttpMethod method, Uri fullUrl, string authToken,
                                        string jsonPayload, CancellationToken cancellationToken)
        {
            var proxy = _proxyConfigurationService.ConfigureProxy();
            var response = await SendRequestAsync(method, fullUrl, authToken, jsonPayload, proxy, cancellationToken).ConfigureAwait(false);
            // A status code of 0 is set only by the catch block below, meaning no HTTP response
            // arrived at all. Any real response, including 4xx or 5xx, is returned as is and never
            // retried without the proxy.
            if (response.StatusCode != 0)
            {
                return response;
            }

            // The second attempt goes direct, with proxy null, and reuses the same cancellation
            // token, so the two attempts together can take up to twice the client timeout. Its
            // result is returned even if it also failed.
            response = await SendRequestAsync(method, fullUrl, authToken, jsonPayload, null, cancellationToken).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Sends the actual request
        /// </summary>
        /// <param name="method">the http method type</param>
        /// <param name="fullUrl">the fully qualified request string</param>
        /// <param name="authToken">the auth token in Bearer format</param>
        /// <param name="jsonPayload">the json payload placed in the body</param>
        /// <param name="proxy">the proxy to use, or null for a direct connection</param>
        /// <param name="cancellationToken">for cancelling the service call</param>
        /// <returns></returns>
        private async Task<RalnoVanWebResponse> SendRequestAsync(HttpMethod method, Uri fullUrl, string authToken,
                                        string jsonPayload, IWebProxy proxy, CancellationToken cancellationToken)
        {
            // A fresh handler and client are built per attempt so the proxied and direct attempts
            // never share connection or proxy state; both are disposed when the attempt ends.
            var handler = new HttpClientHandler()
            {
                UseProxy = false,
            };

            if (proxy != null)
            {
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }
            using (var httpClient = new HttpClient(handler)
            {
                Timeout = TimeSpan.FromMilliseconds(_postTimeoutMs)
            })
            using (var requestMessage = new HttpRequestMessage(method, fullUrl))
            {
                requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                if (!string.IsNullOrEmpty(authToken))
                {
                    // The scheme passed here is the literal word "Authorization", and the token
                    // becomes the header parameter. The header is sent as "Authorization:
                    // Authorization <token>".
                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Authorization", authToken);
                }

                // Only a non-null payload creates a body. The GET paths pass null, and an empty
                // string still sends an empty JSON body.
                if (jsonPayload != null)
                {
                    requestMessage.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
                }

                try
                {
                    var response = await httpClient.SendAsync(requestMessage, cancellationToken).ConfigureAwait(false);
                    // The body is read for every status, so error responses still carry the
                    // server's message in Content.
                    var contentString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return new RalnoVanWebResponse()
                    {
                        StatusCode = response.StatusCode,
                        Content = contentString,
                        IsSuccess = response.IsSuccessStatusCode
                    };
                }
                catch (Exception exc)
                {
                    // Every exception, including a timeout or cancellation, becomes a response
                    // with status 0 and the exception text as content instead of propagating.
                    // Callers can therefore only detect failure through IsSuccess or StatusCode.
                    return new RalnoVanWebResponse()
                    {
                        StatusCode = 0,
                        Content = exc.ToString(),
                        IsSuccess = false
                    };
                }
            }
        }
    }
}
