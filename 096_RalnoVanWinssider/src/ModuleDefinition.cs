/*
 * Abstract Prism module base. MEF fills its fields with the shared event aggregator, the loggers,
 * the WiFi data emitter, and the analytics and licence services. Derived modules such as
 * WinssiderOfficeModuleDefinition add their own imports and implement ComposeUI. Importing a
 * service here makes the container build it when the module is composed, so a field can serve only
 * to get its service created.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Attached_Behaviors;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mvvm;
using RalnoVan.Infrastructure.Properties;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Windows.AttachedBehaviors;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Office.AppState;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Winssider.Helpers;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Winssider.Services;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Winssider.Windows.Views;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.App;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WiFiFrontend.Views;
using Microsoft.Practices.Prism;

namespace RalnoVan.Winssider
{
    /// <summary>
    /// Implements Prism's IModule. MEF sets the imported fields after construction, so a
    /// constructor cannot rely on them.
    /// </summary>
    public abstract class ModuleDefinition: IModule
    {
        //serial numbers
        internal const string DEV_LAPTOP_SERIAL_A = "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6";
        internal const string DEV_LAPTOP_SERIAL_B = "7550093C-F499-42EA-91F4-0F0BB407B2A4";
        internal const string DEV_LAPTOP_SERIAL_C = "B75C8E1D-8A11-4C3B-B44F-4435F80DA6D5";

        /// <summary>
        /// Protected so that derived modules publish and subscribe on the same aggregator.
        /// </summary>
        [Import]
        protected IEventAggregator _eventAggregator;

        [Import]
        private ExceptionLogger _exceptionLogger;
        [Import]
        private TraceTextFileLoggerHandler _traceTextFileLoggerHandler;
        [Import]
        private IWiFiDataEmitter _wifiDataEmitter;
        /// <summary>
        /// UsedImplicitly marks imports that are kept for the creation of their service, so
        /// analysis tools don't flag them. The null initialisers are replaced when MEF sets the
        /// field.
        /// </summary>
        [Import, UsedImplicitly]
        private WinssiderAnalyticsService _ralnoVanAnalyticsService = null;
        [Import, UsedImplicitly]
        private NetworksAnalyticsService _networksAnalyticsService;
        [Import, UsedImplicitly]
        private NetworkAdaptersAnalyticsService _networkAdaptersAnalyticsService = null;
        [Import, UsedImplicitly]
        private PassThroughWiFiDataDirector _itsPassThroughWiFiDataDirector;
        [Import]
        private WinssiderLicenseService _ralnoVanLicenseService;

        /// <summary>
        /// composes UIs in the prism way - composes app specific views and composes general user controls
        /// </summary>
        protected abstract void ComposeUI();
    }
}
