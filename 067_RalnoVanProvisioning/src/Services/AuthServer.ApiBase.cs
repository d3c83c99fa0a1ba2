using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Services
{
    public partial class AuthServer
    {
        /// <summary>
        /// The login path under the api base url.
        /// </summary>
        private const string LoginPath = "/auth/login";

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
