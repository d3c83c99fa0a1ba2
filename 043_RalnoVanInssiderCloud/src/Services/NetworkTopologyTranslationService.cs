/*
 * A MEF-exported topology translation service. It depends on a site topology service, the Wi-Fi
 * collections and a network changes service, and it imports its logger lazily. It keeps a set of
 * ulong BSSIDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Core.Models;

namespace RalnoVan.Inssider.Cloud.Services
{
    [Export( typeof(INetworkTopologyTranslationService) )]
    public class NetworkTopologyTranslationService : INetworkTopologyTranslationService
    {
        #region Dependencies

        /// <summary>
        /// Lazy defers creating the logger until Value is first read, and MEF fills the field after
        /// construction.
        /// </summary>
        [Import]
        internal Lazy<IUnilyticsLogger> unilyticsLogger;

        private readonly ISiteTopologyService siteTopologyService;
        private readonly IWiFiCollections wiFiCollections;
        private readonly NetworkChangesService networkChangesService;
        /// <summary>
        /// A HashSet keeps each ulong at most once, and adding a duplicate has no effect.
        /// </summary>
        private HashSet<ulong> translatedBssids;

        #endregion
    }
}
