/*
 * A MEF-exported access point metadata service, which also receives MEF's imports-satisfied
 * notification. It keeps a thread-safe cache of BSSID metadata keyed by ulong. It also holds an
 * optional legacy alias service, a map of legacy aliases, the current user and a loaded flag. Its
 * web requester, event aggregator and Wi-Fi collections stay fixed for the life of the instance.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.UnilyticsLogger;
using RestSharp;
using RalnoVan.Provisioning.Models;
using RalnoVan.Inssider.Cloud.Resources;

namespace RalnoVan.Inssider.Cloud.Services
{
    [Export( typeof( IAccessPointMetaDataService ) )]
    public class AccessPointMetaDataCloudService : IAccessPointMetaDataService, IPartImportsSatisfiedNotification
    {
        #region Private Fields

        /// <summary>
        /// AllowDefault = true lets MEF leave this field null when no ILegacyApAliasService export
        /// exists, so any use of it must handle null.
        /// </summary>
        [Import( AllowDefault = true )]
        private ILegacyApAliasService legacyApAliasService;
        private readonly IEventAggregator eventAggregator;
        private readonly IWiFiCollections wiFiCollections;
        private readonly IWebRequester webRequester;
        private User currentUser;
        /// <summary>
        /// A ConcurrentDictionary lets several threads read and write entries without outside
        /// locking. Being internal, it is reachable from other code in the same assembly.
        /// </summary>
        internal ConcurrentDictionary<ulong, BssidMetaData> BssidMetaDataCache;
        private bool metaDataLoaded;
        private Dictionary<ulong, string> legacyAliases;

        #endregion
    }
}
