/*
 * Office module definition. The RalnoVanModule attribute registers it under GUID. On top of
 * ModuleDefinition's imports, MEF gives it the Office UI composer, the menu, alias and
 * signal-threshold services, the WiSpy device store and sweep manager, and the feature analytics
 * services. As in the base class, several imports serve only to bring their service into existence
 * when the module is composed.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.Winssider.Helpers;
using RalnoVan.Winssider.Services;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.Winssider
{
    [RalnoVanModule(typeof(WinssiderOfficeModuleDefinition), Guid = GUID)]
    internal sealed partial class WinssiderOfficeModuleDefinition: ModuleDefinition
    {
        /// <summary>
        /// Used by the module attribute above as the module's identity.
        /// </summary>
        internal const string GUID = "D1C761B6-96F0-4829-9FAC-B89B79E1267A";
        internal const string VERSION_GUID = "0FC3D851-ADCC-46F0-AC0A-E18FE5256918";
        internal const string GROUP_GUID = "C2D658C6-96F0-4829-9FAC-C77A79E1366C";

        [Import]
        private InssiderMenuService _inssiderMenuService = null;
        [Import]
        private WiSpyDeviceStore _itsWiSpyDeviceStore;
        /// <summary>
        /// This composer subscribes to its events as soon as its own imports are satisfied.
        /// </summary>
        [Import]
        private WinssiderOfficeUIComposer _itsUIComposer;
        [Import]
        private WiSpySweepDeviceManager _itsWiSpySweepDeviceManager = null;
        [Import]
        private NetworkAliasService _itsNetworkAliasService = null;
        /// <summary>
        /// The qualified name resolves through the enclosing RalnoVan namespace to
        /// RalnoVan.Inssider.Office.Services.
        /// </summary>
        [Import]
        private Inssider.Office.Services.SignalThresholdService _signalThresholdService = null;
        [Import]
        private AlertAnalyticsService _alertAnalyticsService;
        [Import]
        private SignalThresholdAnalyticsService _signalThresholdAnalyticsService;
        [Import]
        private DataStateControlAnalyticsService _dataStateControlAnalyticsService = null;
        [Import]
        private WiSpyAnalyticsService _wiSpyAnalyticsService = null;
        [Import]
        private AliasAnalyticsService _aliasAnalyticsService = null;
        [Import]
        private LinkSpeedAnalyticsService _linkSpeedAnalyticsService = null;
        [Import]
        private ReportAnalyticsService _reportAnalyticsService;
    }
}
