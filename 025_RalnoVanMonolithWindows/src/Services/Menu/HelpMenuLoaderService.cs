/*
 * Declares the help menu loader as a MEF part whose dependencies are all field imports, set after
 * construction. It is exported both under the shared menu loader interface and under its own type.
 * That lets it be collected alongside the other menu loaders and also be imported directly by
 * class.
 */
#region

using System;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.WiFiAnalytics.Models;
#endregion

namespace RalnoVan.Monolith.Windows.Services.Menu
{
    /// <summary>
    ///     Provides all of the menu data for the main menu.
    /// </summary>
    [Export(typeof(IMenuLoaderService))]
    [Export(typeof(HelpMenuLoaderService))]
    public partial class HelpMenuLoaderService : IMenuLoaderService
    {
        #region Injected Properties

        [Import]
        private IEventAggregator ItsEventAggregator;
        [Import]
        private ApplicationInformationBase ItsApplicationInformation;

        /// <summary>
        /// Protected rather than private, so derived classes can reach the menu service.
        /// </summary>
        [Import]
        protected IMenuService _menuService;
        [Import]
        internal IAppSettingsAccessor ItsAppSettingsAccessor;
        /// <summary>
        /// Lazy defers building the about window view model until its Value is first read.
        /// </summary>
        [Import]
        private Lazy<AboutWindowViewModel> ItsAboutWindowViewModel;
        [Import]
        private OnboardingViewer ItsOnboardingViewer;
        [Import]
        private ITokenRepository ItsTokenRepository;
        [Import]
        private IProxyConfigurationService ItsProxyConfigurationService;

        #endregion Injected Properties

        public int ItsTopLevelPreferredPosition => 10;
    }
}
