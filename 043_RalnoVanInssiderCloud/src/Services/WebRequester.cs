/*
 * A MEF-exported implementation of the web request contract. It holds a proxy configuration
 * service, an app settings accessor, and mutable base and site URL strings.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Inssider.Cloud.Exceptions;
using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;

namespace RalnoVan.Inssider.Cloud.Services
{
    [Export( typeof( IWebRequester ) )]
    public class WebRequester : IWebRequester
    {
        #region Properties

        /// <summary>
        /// This field is protected, so subclasses can read or change the timeout value.
        /// </summary>
        protected int _postTimeoutMs;

        #endregion

        #region Private Fields

        private readonly IProxyConfigurationService proxyConfigurationService;
        private readonly IAppSettingsAccessor appSettingsAccessor;
        /// <summary>
        /// The two URL fields are not readonly, so they can change after construction.
        /// </summary>
        private string baseUrl;
        private string siteUrl;

        #endregion
    }
}
