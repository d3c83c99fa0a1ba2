/*
 * Keeps the state a paid user's startup works with: an event aggregator, a SQLite connection and
 * sweep-device store, a data model, a data directory, app settings and a network connection
 * service, plus a trace listener and flags for initialization and disposal.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Monolith.Windows {
    internal sealed partial class ProBootstrapper : Bootstrapper, IDisposable {
        /// <summary>
        /// Filled by MEF composition; the logger itself is built only on the first read of Value.
        /// </summary>
        [Import]
        private Lazy<IUnilyticsLogger> _unilyticsLogger;
        private EventAggregator _eventAggregator;
        private readonly SqliteConnection _sqliteConnection;
        private readonly SweepDeviceSQLiteStore _sweepDeviceStore;
        private readonly WsxDataModel _wsxDataModel;
        private bool _isInitialized;
        private string _dataDirectory;
        protected IAppSettingsAccessor appSettingsAccessor;
        protected string amplitudeApiKey;
        private INetworkConnectionService _networkConnectionService;
        private bool _disposed;
        private TraceListener _traceListener;

        protected string ItsAmplitudeApiKey => amplitudeApiKey;
    }
}
