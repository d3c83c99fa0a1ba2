/*
 * A data collector exported through MEF under both the IAppDataCollector contract and its own
 * type, so it can be imported either way. A logger, a radio store and an app settings accessor sit
 * in readonly fields. A logged flag, a list of radio ids and a timer hold its mutable state.
 * LOCKEY supplies a fixed key string.
 */
using RalnoVan.UnilyticsLogger.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.UnilyticsLogger.Models.Data;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Distance;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(IAppDataCollector)),
        Export]
    public class LocationTracker : IAppDataCollector
    {
        #region const fields
        private const string LOCKEY = "strLoc";
        #endregion

        #region ivars

        private readonly IUnilyticsLogger _logger;
        private readonly RadioStore _radioStore;
        private readonly IAppSettingsAccessor _appSettings;
        private bool _itsLocationLogged;
        private List<ulong> _itsRadioIds;
        private ITimer _itsTimer;

        #endregion

        /// <summary>
        /// Getter-only, so it can be set only during construction; NotNull marks that readers may
        /// rely on a list being present.
        /// </summary>
        [NotNull]
        private List<ulong> ItsRadioIds
        {
            get;
        }
    }
}
