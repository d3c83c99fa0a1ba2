using System;
using System.Security.Cryptography;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Windows.Services {
    /// <summary>
    ///     The AuthServer class encapsulates the server resources which are used to 
    ///     determine the user's authentication state.
    /// </summary>
    public class AuthServer {

        /// <summary>
        /// Readonly with no constructor shown assigning them, so all three stay null despite the
        /// NotNull marks.
        /// </summary>
        private readonly String ItsLoginPath;
        private readonly String ItsKeyApiPath;
        private readonly byte[] ItsPublicKeyByteArray;

        [NotNull]
        public String ItsLoginUrl => this.ItsLoginPath;

        [NotNull]
        public String ItsKeyIssuer => this.ItsKeyApiPath;

        /// <summary>
        /// Returns the stored array itself, so callers that modify it change the key every caller
        /// sees.
        /// </summary>
        [NotNull]
        public byte[] ItsPublicKey => this.ItsPublicKeyByteArray;
    }
}
