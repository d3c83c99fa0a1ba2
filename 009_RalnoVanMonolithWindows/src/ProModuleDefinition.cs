using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Monolith.Windows
{

    /// <summary>
    /// Glues everything together for the product.
    /// </summary>
    [RalnoVanModule(typeof(ProModuleDefinition), Guid = "D1C761B6-96F0-4829-9FAC-B89B79E1267A")]
    internal sealed partial class ProModuleDefinition : IModule
    {
        /// <summary>
        /// A unique id for the module
        /// </summary>
        internal const string ModuleGuid = "D1C761B6-96F0-4829-9FAC-B89B79E1267A";
        /// <summary>
        /// ModuleGuid repeats the attribute's Guid as a separate literal. If one changes, change
        /// the other too, or the module id and this constant will disagree.
        /// </summary>
        internal const string ServiceGuid = "0FC3D851-ADCC-46F0-AC0A-E18FE5256918";
        internal const string ThemeGuid = "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6";
        internal const string ViewGuid = "7550093C-F499-42EA-91F4-0F0BB407B2A4";
        internal const string MenuGuid = "B75C8E1D-8A11-4C3B-B44F-4435F80DA6D5";

        #region MEF Imports

        /// <summary>
        /// These field imports are null inside the constructor and are set only once the container
        /// satisfies imports. Each needs exactly one matching export, or composition of this module
        /// fails.
        /// </summary>
        [Import]
        private ProUIComposer _uiComposer;

        /// <summary>
        /// <see cref="IEventAggregator"/>
        /// </summary>
        [Import]
        protected IEventAggregator eventAggregator;


        /// <summary>
        /// <see cref="ExceptionLogger"/>
        /// </summary>
        [Import]
        private ExceptionLogger _exceptionLogger;

        /// <summary>
        /// <see cref="TraceTextFileLoggerHandler"/>
        /// </summary>
        [Import]
        private TraceTextFileLoggerHandler _traceTextFileLogger;

        /// <summary>
        /// <see cref="TonicMenuService"/>
        /// </summary>
        [Import]
        private TonicMenuService _tonicMenuService;

        /// <summary>
        /// <see cref="ISweepDeviceStore"/>
        /// </summary>
        [Import]
        private ISweepDeviceStore _sweepDeviceStore;

        /// <summary>
        /// <see cref="ISweepDeviceManager"/>
        /// </summary>
        [Import]
        private ISweepDeviceManager _sweepDeviceManager;

        /// <summary>
        /// <see cref="IThresholdDataService"/>
        /// </summary>
        [Import]
        private IThresholdDataService _thresholdDataService;

        #endregion
    }
}
