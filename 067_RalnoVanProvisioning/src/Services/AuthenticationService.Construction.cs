using System;
using System.Net.Http;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.Provisioning.Services
{
    partial class AuthenticationService<T>
        where T : User, new()
    {
        public AuthenticationService([NotNull] ITokenRepository tokenRepository, [NotNull] AuthServer server, [CanBeNull] UserFactory<T> userFactory = null)
        {
            TokenRepository = tokenRepository ?? throw new ArgumentNullException(nameof(tokenRepository));
            Server = server ?? throw new ArgumentNullException(nameof(server));
            LazyUserFactory = new Lazy<UserFactory<T>>(() => userFactory ?? new UserFactory<T>());
        }

        /// <summary>
        /// A body that is not a JSON object (such as a page of a network login portal in between)
        /// means the sign-in server was not reached.
        /// </summary>
        private void UpdateNetworkFlag(HttpResponseMessage response, string jsonResult)
        {
            if (response != null && !string.IsNullOrWhiteSpace(jsonResult) && !jsonResult.TrimStart().StartsWith("{"))
                ItsNetworkConnectionErrorFlag = true;
        }
    }
}
