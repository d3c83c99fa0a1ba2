using System.ComponentModel.Composition;
using System.Security;
using CredentialManagement;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Stores proxy credentials in the Windows credential store, keyed by target name.
    /// </summary>
    [Export(typeof(ICredentials))]
    public class ProxyCredentials : ICredentials
    {
        private Credential proxyCredential;

        /// <summary>
        /// These properties read whatever Load last filled. Before any Load succeeds they come from
        /// an empty Credential.
        /// </summary>
        public string ItsUser { get { return this.proxyCredential.Username; } }

        public string ItsPass { get { return this.proxyCredential.Password; } }

        public SecureString ItsSecurePass { get { return this.proxyCredential.SecurePassword; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyCredentials"/> class.
        /// </summary>
        public ProxyCredentials()
        {
            this.proxyCredential = new Credential();
        }

        /// <summary>
        /// Saves the specified user credentials.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <param name="key">The key.</param>
        public void Save([CanBeNull] string user, [CanBeNull] string password, [CanBeNull] string key)
        {
            // Save does not change the credential held by this instance. Call Load to read it
            // back.
            var cred = new Credential(user, password, key) { PersistanceType = PersistanceType.Enterprise, Type = CredentialType.Generic };
            cred.Save();
        }

        /// <summary>
        /// Loads the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public ICredentials Load([CanBeNull] string key)
        {
            // A fresh Credential is made on every call, so when the key is empty or missing, the
            // previously loaded values are cleared.
            this.proxyCredential = new Credential();
            this.proxyCredential.Target = key;

            // Loads only when the key is not empty and an entry exists. Otherwise the instance
            // returns with empty values and no error.
            if (!key.IsNullOrEmpty() && this.proxyCredential.Exists())
            {
                this.proxyCredential.Load();
            }

            return this;
        }
    }
}
