using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;

namespace RalnoVan.Provisioning.Services
{
    partial class AuthenticationService<T>
    {
        /// <summary>
        /// Asks the sign-in server for a new token in place of the signed-in user's. Only an OK reply with
        /// TOKEN_KEY gives a user (built from the new token, which must pass the offline check; the token is
        /// stored); a guest, a refusal or a failure gives null and the stored token stays as it was.
        /// </summary>
        [CanBeNull]
        public async Task<T> RenewToken([NotNull] T user)
        {
            if (user.ItsGuestFlag)
                return null;

            var reply = await SendWithToken(HttpMethod.Post, Server.ItsRenewUrl, user.ItsToken).ConfigureAwait(false);
            if (reply == null)
                return null;

            Dictionary<string, object> result;
            try
            {
                result = JsonConvert.DeserializeObject<Dictionary<string, object>>(reply);
            }
            catch (JsonException)
            {
                return null;
            }

            object token;
            if (result == null || !result.TryGetValue("TOKEN_KEY", out token))
                return null;

            var renewed = LazyUserFactory.Value.FromToken(GetJsonWebToken(token.ToString()));
            if (renewed.ItsGuestFlag)
                return null;

            TokenRepository.SaveToken(token.ToString());
            return renewed;
        }

        /// <summary>
        /// Sends a request to the sign-in server with the token as its bearer (none when it is blank) and gives
        /// the body of an OK reply; any other reply or a failure gives null (the network flag as for a sign-in).
        /// </summary>
        [CanBeNull]
        internal async Task<string> SendWithToken([NotNull] HttpMethod method, [NotNull] string url, [CanBeNull] string token)
        {
            using (var client = new HttpClient(new TrustedRedirectHandler(new HttpClientHandler { AllowAutoRedirect = false })) { Timeout = TimeSpan.FromMinutes(1) })
            using (var request = new HttpRequestMessage(method, url))
            {
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                if (!string.IsNullOrWhiteSpace(token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                Server.ModifyRequest(request);

                try
                {
                    using (var response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        UpdateNetworkFlag(response);
                        UpdateNetworkFlag(response, body);
                        return response.StatusCode == HttpStatusCode.OK ? body : null;
                    }
                }
                catch (Exception ex)
                {
                    ItsNetworkConnectionErrorFlag = true;
                    Trace.TraceError("Call to {0} failed: {1}", url, ex.Message);
                    return null;
                }
            }
        }
    }
}
