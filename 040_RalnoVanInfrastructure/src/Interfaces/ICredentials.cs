/*
 * Holds a user name and a password, offered both as plain text and as SecureString; Save stores
 * them under a key, and Load returns credentials for a key.
 */
using System.Security;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Infrastructure.Interfaces
{
    public interface ICredentials
    {
        string ItsUser { get;  }
        string ItsPass { get;  }
        SecureString ItsSecurePass { get; }

        void Save([CanBeNull]string user,[CanBeNull] string password,[CanBeNull] string key);
        ICredentials Load([CanBeNull]string key);
    }
}
