/*
 * A MEF-exported client metadata cloud service. It holds readonly references to the event
 * aggregator and the Wi-Fi collections, along with a thread-safe cache of client cloud metadata
 * keyed by ulong.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Inssider.Cloud.Resources;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Inssider.Cloud.Services
{
    [Export( typeof( IClientMetaDataCloudService ) )]
    public class ClientMetaDataCloudService : IClientMetaDataCloudService
    {
        #region Private Fields

        private readonly IEventAggregator eventAggregator;
        private readonly IWiFiCollections wiFiCollections;
        /// <summary>
        /// A ConcurrentDictionary allows concurrent adds and lookups. Being internal, the cache is
        /// visible to code outside this class within the assembly.
        /// </summary>
        internal ConcurrentDictionary<ulong, ClientCloudMetaData> ClientMetaDataCache;

        #endregion
    }
}
