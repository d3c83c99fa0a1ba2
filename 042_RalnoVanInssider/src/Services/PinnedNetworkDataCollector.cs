/*
 * A data collector exported through MEF under both IAppDataCollector and its own type. It keeps a
 * network data provider and an ESSID store in readonly fields, along with a set of radio ids and
 * mutable report text.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.UnilyticsLogger.Models.Data;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(IAppDataCollector)),
        Export]
    public class PinnedNetworkDataCollector : IAppDataCollector
    {
        #region ivars

        private readonly INetworkDataProvider _networkDataProvider;

        /// <summary>
        /// A HashSet, so adding an id that is already present changes nothing and each radio id is
        /// held at most once.
        /// </summary>
        private readonly HashSet<ulong> _itsAccountedForRadios;

        private readonly EssidStore _itsEssidStore;

        private string _itsReportText;

        #endregion
    }
}
