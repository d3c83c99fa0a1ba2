/*
 * An abstract base that gathers through MEF imports the shell, region manager, dashboard,
 * app-state view and view model, menu control, and Net Promoter Score menu and view. Subclasses
 * add views for their own program through SetUpAppSpecificViews.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Services.Menu;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.UnilyticsLogger.NPS.Windows;
using NetPromoterScoreView = RalnoVan.View.NetPromoterScoreView;
using RalnoVan.WiFiFrontend;
using RalnoVan.WiFiFrontend.Windows.Views;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.MefExtensions.Regions;
using RalnoVan.WiFiFrontend.ViewModels;

namespace RalnoVan.Inssider.Windows.Services
{
    public abstract class UIComposer
    {
        #region Imports

        [Import]
        private WiFiAppStateView _appStateView;
        [Import]
        private WiFiAppStateViewModel _appStateViewModel;
        [Import]
        protected DashboardView _dashboardView;
        /// <summary>
        /// The Prism region manager places views into the shell's named regions.
        /// </summary>
        [Import]
        protected IRegionManager _regionManager;
        [Import]
        private MenuUserControl _menuUserControl;
        [Import]
        protected Shell _shell;
        [Import]
        private NetPromoterScoreMenu _npsMenu;
        [Import]
        private NetPromoterScoreView _npsView;
        #endregion
        #region Methods

        /// <summary>
        /// Concrete composers add their own views here. They reach the shell, regions and dashboard
        /// through the protected imports, while the other imports stay private.
        /// </summary>
        protected abstract void SetUpAppSpecificViews();
        #endregion
    }
}
