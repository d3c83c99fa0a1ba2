/*
 * Signs a user in against an AuthServer and tracks the result. Credentials are form-posted to the
 * server's login URL, and a token found in the JSON reply is stored in the token repository and
 * turned into a user. Every failure yields a guest instead. CurrentUser later rebuilds the user
 * from the stored token, Deauthenticate deletes it, and a flag records whether the last login call
 * met a network error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;
using Microsoft.IdentityModel.JsonWebTokens;
using Newtonsoft.Json;

namespace RalnoVan.Provisioning.Services
{
    public partial class AuthenticationService<T> 
        where T : User, new()
    {
        /// <summary>
        /// Set true when sending throws, or when no response or a 404 comes back; callers read it
        /// through the public property.
        /// </summary>
        private bool _itsNetworkConnectionErrorFlag;
        private bool _itsUserTrialRemainingFlag;
        internal readonly ITokenRepository TokenRepository;
        internal readonly AuthServer Server;
        /// <summary>
        /// Lazy, so the user factory is created only when a user or guest is first needed.
        /// </summary>
        internal readonly Lazy<UserFactory<T>> LazyUserFactory;

        public bool ItsNetworkConnectionErrorFlag
        {
            get => _itsNetworkConnectionErrorFlag;
            private set => _itsNetworkConnectionErrorFlag = value;
        }

        public bool ItsUserTrialRemainingFlag
        {
            get => _itsUserTrialRemainingFlag;
            set => _itsUserTrialRemainingFlag = value;
        }

        public ITokenRepository ItsTokenRepository => TokenRepository;

        public void Deauthenticate()
        {
            TokenRepository.DeleteToken();
        }

        private void UpdateNetworkFlag(HttpResponseMessage response)
        {
            // A 404 counts as a connection error, so a wrong login URL reads the same as an
            // unreachable server, while other codes such as 401 clear the flag here.
            ItsNetworkConnectionErrorFlag = response == null || response.StatusCode == HttpStatusCode.NotFound;
        }

        internal virtual Microsoft.IdentityModel.JsonWebTokens.JsonWebToken GetJsonWebToken(string token) => token.ToJwtToken(Server);

        [NotNull]
        public T CurrentUser()
        {
            var tokenValue = TokenRepository.ReadToken();

            // An empty or whitespace token means nobody is signed in, so a guest is returned
            // without parsing anything.
            return string.IsNullOrWhiteSpace(tokenValue)
                ? LazyUserFactory.Value.Guest()
                : LazyUserFactory.Value.FromToken(GetJsonWebToken(tokenValue));
        }
    }

    partial class AuthenticationService<T>
    {
        public async Task<T> Authenticate(string username, SecureString password, IWebProxy proxy)
        {
            var result = await PostToLoginEndpoint(username, password, proxy);

            object token;
            // Every failure path in PostToLoginEndpoint returns an empty dictionary, which lands
            // here and gives a guest while leaving any stored token untouched.
            if (!result.TryGetValue("TOKEN_KEY", out token))
                return LazyUserFactory.Value.Guest();

            // The token is saved before parsing, so it stays stored even if building the user from
            // it throws.
            TokenRepository.SaveToken(token.ToString());
            return LazyUserFactory.Value.FromToken(GetJsonWebToken(token.ToString()));
        }

        private async Task<Dictionary<string, object>> PostToLoginEndpoint(string username, SecureString password, IWebProxy proxy)
        {
            using (var handler = new HttpClientHandler())
            {
                if (proxy != null)
                {
                    handler.Proxy = proxy;
                    handler.UseProxy = true;
                }
                // The inner handler does not follow redirects itself, so any 3xx reply is passed
                // back up through TrustedRedirectHandler.
                handler.AllowAutoRedirect = false;

                // A timeout after five minutes surfaces as an exception from SendAsync and is
                // caught below like any other send failure.
                using (var client = new HttpClient(new TrustedRedirectHandler(handler))
                                { Timeout = TimeSpan.FromMinutes(5)})
                using (var request = new HttpRequestMessage(HttpMethod.Post, Server.ItsLoginUrl))
                {
                    request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    // This runs before the form body is assigned, so an override can change
                    // headers or the URL, but any content it sets is replaced.
                    Server.ModifyRequest(request);

                    // NetworkCredential turns the SecureString into a plain string for the
                    // Password form field.
                    request.Content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("UserName", username), 
                        new KeyValuePair<string, string>("Password", new NetworkCredential(string.Empty, password).Password),
                    });

                    HttpResponseMessage response = null;
                    string jsonResult = null;

                    try
                    {
                        response =  await client.SendAsync(request).ConfigureAwait(false);

                        jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        ItsNetworkConnectionErrorFlag = true;    
                        Trace.TraceError("Call to authentication/login failed: {0}", ex.Message);

                        // Failures return an empty dictionary rather than throwing, so
                        // Authenticate falls back to a guest.
                        return new Dictionary<string, object>();
                    }

                    UpdateNetworkFlag(response);
                    UpdateNetworkFlag(response, jsonResult);

                    try
                    {
                        // Only a 200 body is parsed, and a JSON null body deserializes to null and
                        // becomes an empty dictionary. Other statuses, such as 401, also give an
                        // empty dictionary.
                        return response.StatusCode == HttpStatusCode.OK
                            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonResult) ?? new Dictionary<string, object>()
                            : new Dictionary<string, object>();
                    }
                    catch (JsonException ex)
                    {
                        Trace.TraceError("Response from authentication/login could not be parsed: {0}", ex.Message);

                        return new Dictionary<string, object>();
                    }
                }
            }
        }
    }
}
