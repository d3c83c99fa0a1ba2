using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Services
{
    public partial class AuthServer
    {
        /// <summary>
        /// The login path under the api base url.
        /// </summary>
        private const string LoginPath = "/auth/login";

        /// <summary>
        /// The token renewal and user message paths under the api base url, which is the issuer.
        /// </summary>
        private const string RenewPath = "/auth/renew";
        private const string MessagesPath = "/messages";

        [NotNull]
        public string ItsRenewUrl => ItsKeyIssuer.TrimEnd('/') + RenewPath;

        [NotNull]
        public string ItsMessagesUrl => ItsKeyIssuer.TrimEnd('/') + MessagesPath;

        [CanBeNull]
        public string ItsClientId { get; }

        [CanBeNull]
        public string ItsInstallationId { get; }

        /// <summary>
        /// A server known by its api base url only: logins go to its login path and the api base
        /// url is the issuer. No public key is given, so no stored token passes the offline check
        /// and the user stays signed out until a key is configured.
        /// </summary>
        public AuthServer([CanBeNull] string clientId, [CanBeNull] string installationId, [NotNull] string apiBaseUrl)
            : this(apiBaseUrl?.TrimEnd('/') + LoginPath, new byte[0], apiBaseUrl)
        {
            ItsClientId = clientId;
            ItsInstallationId = installationId;
        }
    }
}
