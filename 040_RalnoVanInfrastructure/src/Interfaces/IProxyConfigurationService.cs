/*
 * Holds a proxy host and a port, both as strings, plus credentials; Save accepts each of these,
 * including user and password, as possibly null, and ConfigureProxy returns an IWebProxy.
 */
using System.Net;
using RalnoVan.Infrastructure.Properties;


namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IProxyConfigurationService
    {
        string ItsProxyHttp { get; }
        string ItsProxyPort { get; }

        ICredentials ItsCredentials { get; }

        void Save([CanBeNull]string itsProxyHttp, [CanBeNull]string itsProxyPort, [CanBeNull]string itsProxyUser, [CanBeNull]string itsProxyPass);
        IWebProxy ConfigureProxy();
    }
}
