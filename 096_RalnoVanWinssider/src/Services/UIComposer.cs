/*
 * Abstract base for composing the shell. MEF supplies the region manager, the shell, the menu,
 * dashboard, app-state and filter views, and the filters analytics service. Each edition
 * implements SetUpAppSpecificViews to place its own views, as WinssiderOfficeUIComposer does.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Resources;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Filters;
using RalnoVan.Winssider.Resources;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WiFiFrontend.Views;
using RalnoVan.Winssider.Views;
using Inssider.Filters.Windows.Views;
using RalnoVan.WiFiFrontend.Windows.Views;

namespace RalnoVan.Winssider.Services
{
    public abstract class UIComposer
    {
        [Import]
        private WiFiAppStateView _itsWiFiAppStateView;
        [Import]
        private WiFiAppStateViewModel _itsWiFiAppStateViewModel;
        [Import]
        private DashboardView _itsDashboardView;

        /// <summary>
        /// Protected, like _shell, so that derived composers can add their views to regions and to
        /// the shell.
        /// </summary>
        [Import]
        protected IRegionManager _regionManager;
        [Import]
        private MenuUserControl _itsMenuUserControl;
        [Import]
        protected Shell _shell;
        [Import]
        private FilterSelectorsView _itsFilterSelectorsView;
        [Import]
        private FilterTabsView _itsFilterTabsView;
        /// <summary>
        /// Imported so that the container creates the filters analytics service together with the
        /// composer.
        /// </summary>
        [Import]
        private FiltersAnalyticsService _itsFiltersAnalyticsService;

        /// <summary>
        /// composes app specific views
        /// </summary>
        protected abstract void SetUpAppSpecificViews();
    }
}
