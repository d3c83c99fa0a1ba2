/*
 * Abstract Prism module base whose MEF field imports supply the event aggregator, the exception
 * and text-file loggers, the WiFi data emitter, three analytics services, a pass-through data
 * director and the license service. MEF sets these fields after the constructor has run, so they
 * stay null until composition completes. Concrete modules such as WinssiderModuleDefinition add
 * their own imports and implement ComposeUI.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Properties;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Winssider.Services;
using RalnoVan.WiFi;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Winssider
{
	public abstract partial class ModuleDefinition : IModule
    {
        #region Fields

        /* If you want to access these fields, import the objects here in the ModuleDefinition class */
        [Import]
        protected IEventAggregator _eventAggregator;
        /// <summary>
        /// Private imports are visible only to this class, so _eventAggregator is the only one of
        /// these fields that subclasses can reach.
        /// </summary>
        [Import]
        private ExceptionLogger _exceptionLogger;
        [Import]
        private TraceTextFileLoggerHandler _textFileLogger;
        [Import]
        private IWiFiDataEmitter _dataEmitter;
        /// <summary>
        /// UsedImplicitly marks fields that may never be read, because the import alone makes MEF
        /// create or share the service.
        /// </summary>
        [Import, UsedImplicitly]
        private WinssiderAnalyticsService _winssiderAnalyticsService;
        [Import, UsedImplicitly]
        private NetworksAnalyticsService _networksAnalyticsService;
        [Import, UsedImplicitly]
        private NetworkAdaptersAnalyticsService _networkAdaptersAnalyticsService;
        [Import, UsedImplicitly]
        private PassThroughWiFiDataDirector _passThroughWiFiDataDirector;
        [Import]
        private WinssiderLicenseService _licenseService;

        #endregion
        #region Guids

        internal const string AP_SCANNER_GUID = "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6";
        internal const string ANALYZER_MODULE_GUID = "7550093C-F499-42EA-91F4-0F0BB407B2A4";
        internal const string WINSSIDER_X_BACKWARD_COMPATIBLE_GUID = "B75C8E1D-8A11-4C3B-B44F-4435F80DA6D5";

        #endregion
		
		protected abstract void ComposeUI();
    }
}
