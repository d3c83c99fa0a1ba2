/*
 * Declares the base for a Prism module that MEF composes. It holds three GUID string constants and
 * imported services for events, exception and trace logging, Wi-Fi data and menus. Building the
 * user interface is left to each subclass through ComposeUI.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.App;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Inssider.Windows
{
    public abstract partial class ModuleDefinition : IModule
    {
        #region Member Constants
        internal const string InssiderGuid = "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6";
        internal const string FakeInssiderGuid = "7550093C-F499-42EA-91F4-0F0BB407B2A4";
        // ReSharper disable once InconsistentNaming
        internal const string OEMALLGuid = "B75C8E1D-8A11-4C3B-B44F-4435F80DA6D5";
        #endregion Member Constants
        #region Imports

        /// <summary>
        /// Unlike the other imports this one is protected, so subclasses can publish and subscribe
        /// events through it directly.
        /// </summary>
        [Import] protected IEventAggregator _eventAggregator;
        [Import] private ExceptionLogger _exceptionLogger;
        [Import] private TraceTextFileLoggerHandler _traceFileLogger;
        [Import] private IWiFiDataEmitter _wifiDataEmitter;
        [Import] private PassThroughWiFiDataDirector _wifiPassThrough;
        [Import] private InssiderMenuService _menuService;
        #endregion Imports

        /// <summary>
        /// Each concrete module supplies its own UI composition here.
        /// </summary>
        protected abstract void ComposeUI();
    }
}
