/*
 * Keeps a proxy host, port and credentials stored under the "Proxy" setting and turns them into a
 * WebProxy. The constructor loads them. Save overwrites the stored host and port along with the
 * credentials. ConfigureProxy falls back to the system proxy when no host is stored, then builds
 * the proxy, returning null whenever the host, port or URI is unusable.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Net;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using ICredentials = RalnoVan.Infrastructure.Interfaces.ICredentials;

namespace RalnoVan.Infrastructure.Services
{
    [Export(typeof(IProxyConfigurationService))]
    public class ProxyConfigurationService : IProxyConfigurationService
    {
        private const string ProxyProbeAddress = @"http://proxy-probe.example/";

        private IAppSettingsAccessor _settings;
        private ICredentials _credentials;
        public string ItsProxyHttp { get; protected set; }
        public string ItsProxyPort { get; protected set; }
        public ICredentials ItsCredentials { get { return _credentials; } protected set { _credentials = value; } }

        private readonly string itsAppSetting = "Proxy";

        [ImportingConstructor]
        public ProxyConfigurationService(IAppSettingsAccessor sa, ICredentials creds)
        {
            _settings = sa;
            _credentials = creds;
            LoadSettings();
        }

        private void LoadSettings()
        {
            StringCollection proxyConfig = _settings.ReadDefaultSetting<StringCollection>(itsAppSetting);
            if (proxyConfig == null || proxyConfig.Count != 2)
            {
                // Anything other than exactly two entries (host, port) counts as no configuration,
                // so both values become empty strings.
                proxyConfig = new StringCollection {"", ""};
            }
            ItsProxyHttp = proxyConfig[0];
            ItsProxyPort = proxyConfig[1];
            ItsCredentials = _credentials.Load(itsAppSetting);
        }

        public void Save([CanBeNull] string http, [CanBeNull] string port, [CanBeNull] string user, [CanBeNull] string pass)
        {
            ItsProxyHttp = http;
            ItsProxyPort = port;
            _credentials.Save(user, pass, itsAppSetting);
            StringCollection proxysetting = new StringCollection { http, port };
            _settings.WriteDefaultSetting(itsAppSetting, proxysetting);            
        }

        public IWebProxy ConfigureProxy()
        {
            VerifyProxyInformation();
            return CreateProxyConfig();
        }

        private void VerifyProxyInformation()
        {
            // A stored host wins; the system proxy is consulted only when none is set.
            if (!ItsProxyHttp.IsNullOrEmpty())
                return;

            ItsProxyPort = string.Empty;

            Uri probeUri = new Uri(ProxyProbeAddress);
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            ItsCredentials = _credentials.Load(null);
            Uri proxyUri = systemProxy.GetProxy(probeUri);
            // GetProxy returns the probe address itself when that address bypasses the proxy, so
            // the host stays empty and CreateProxyConfig returns null.
            if (proxyUri == probeUri)
                return;

            ItsProxyHttp = proxyUri.Host;
            int proxyPort = proxyUri.Port;
            ItsProxyPort = proxyPort.ToString(CultureInfo.InvariantCulture);
        }

        private WebProxy CreateProxyConfig()
        {
            if (ItsProxyHttp.IsNullOrEmpty() || ItsProxyPort.IsNullOrEmpty())
                return null;

            if (!int.TryParse(ItsProxyPort, out int port))
                return null;

            // A host with no scheme gets "http://" put in front of it.
            if (!ItsProxyHttp.Contains(@"://"))
            {
                // This changes the property itself, so later calls see the prefixed host, and the
                // Contains check stops it from being prefixed twice.
                ItsProxyHttp = @"http://" + ItsProxyHttp;
            }

            Uri httpUri;
            try
            {
                httpUri = new Uri(string.Format(@"{0}:{1}", ItsProxyHttp, port));
            } catch (UriFormatException)
            {
                // A malformed host and port combination yields no proxy instead of an exception.
                return null;
            }
            // Reloads credentials from the setting, replacing any loaded by the system-proxy
            // fallback.
            ItsCredentials = _credentials.Load(itsAppSetting);

            var wp = new WebProxy(httpUri);
            // Credentials are attached only when a user name is stored.
            if (!ItsCredentials.ItsUser.IsNullOrEmpty())
                wp.Credentials = new NetworkCredential(ItsCredentials.ItsUser, ItsCredentials.ItsSecurePass);
            return wp;
        }
    }
}
