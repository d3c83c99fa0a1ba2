/*
 * Holds the settings of one authentication server: a login URL, a public key byte array and a
 * non-empty list of key issuers. The constructor fixes all of them, since the setters are private.
 * Subclasses can override a hook to adjust outgoing requests.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Services
{
    public partial class AuthServer
    {
        private string _itsLoginUrl;
        private byte[] _itsPublicKey;
        private IReadOnlyList<string> _itsKeyIssuers;

        [NotNull]
        public string ItsLoginUrl
        {
            get => _itsLoginUrl;
            private set => _itsLoginUrl = value;
        }

        [NotNull]
        public byte[] ItsPublicKey
        {
            get => _itsPublicKey;
            private set => _itsPublicKey = value;
        }

        [NotNull]
        public IReadOnlyList<string> ItsKeyIssuers
        {
            get => _itsKeyIssuers;
            private set => _itsKeyIssuers = value;
        }

        /// <summary>
        /// Index 0 never fails, because the constructor always leaves at least one issuer and falls
        /// back to the login URL.
        /// </summary>
        [NotNull] public string ItsKeyIssuer => ItsKeyIssuers[0];

        public AuthServer([NotNull] string loginUrl, [NotNull] byte[] publicKey, [CanBeNull] params string[] keyIssuers)
        {
            if (string.IsNullOrWhiteSpace(loginUrl)) throw new ArgumentException("Login url must be a non-empty string", nameof(loginUrl));
            if (publicKey == null) throw new ArgumentNullException(nameof(publicKey));

            ItsLoginUrl = loginUrl;

            // Blank or whitespace issuers are dropped, so passing null, " " or no issuers at all
            // yields a single issuer equal to loginUrl.
            var issuers = new List<string>();
            if (keyIssuers != null)
            {
                foreach (var issuer in keyIssuers)
                    if (!string.IsNullOrWhiteSpace(issuer))
                        issuers.Add(issuer);
            }
            if (issuers.Count == 0)
                issuers.Add(loginUrl);

            ItsKeyIssuers = issuers;
            ItsPublicKey = publicKey;
        }

        public virtual void ModifyRequest(HttpRequestMessage request) { /* No op */ }
    }
}
