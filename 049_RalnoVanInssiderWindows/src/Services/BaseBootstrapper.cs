using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Practices.Prism.MefExtensions;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.UnilyticsLogger.Services;
using WPFLocalizeExtension.Engine;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Shared startup for the app variants; subclasses supply the analytics key, the opt-in
    /// registry location and the logger setup.
    /// </summary>
    public abstract class BaseBootstrapper : Bootstrapper
    {
        #region Fields

        private EventAggregator _eventAggregator;
        /// <summary>
        /// Lets shutdown skip the close confirmation when the exit is started by code.
        /// </summary>
        private bool itsBypassConfirmCloseFlag = false;
        #endregion

        #region Helpers
        /// <summary>
        /// Each variant provides its own key so that usage data from different builds stays
        /// separate.
        /// </summary>
        protected abstract string ItsAmplitudeApiKey { get; }
        /// <summary>
        /// Registry location where the user's opt-in choice for anonymous usage data is kept.
        /// </summary>
        protected abstract string ItsOptInRegistryPath { get; }
        #endregion

        #region Methods

        #region Setup

        /// <summary>
        /// The container holds the program's one event aggregator from the start: the base bootstrapper's
        /// BootDependencies and every part take it from there. The access point store, the source of the
        /// network groups, is built by hand over it, as the Mac programs' bootstrapper builds it.
        /// </summary>
        protected override CompositionContainer CreateContainer()
        {
            CompositionContainer container = base.CreateContainer();
            _eventAggregator = new EventAggregator();
            container.ComposeExportedValue<IEventAggregator>(_eventAggregator);
            AccessPointStore.Compose(container);
            return container;
        }

        /// <summary>
        /// Called during setup so that each variant decides which loggers are attached.
        /// </summary>
        protected abstract void ComposeLoggers();
        #endregion
        #endregion
    }
}
