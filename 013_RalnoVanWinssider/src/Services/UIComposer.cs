/*
 * Abstract base for putting the main window together. MEF supplies the shell, region manager, menu
 * control, app-state view and view model, dashboard view, event aggregator, analyzer filter views
 * and filter analytics service. Subclasses add their own views through SetUpAppSpecificViews. Only
 * the region manager and the shell are protected, so those are the two imports that subclasses can
 * use directly.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using Inssider.Filters.Windows.Views;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFiFrontend.Windows.Views;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.Winssider.Views;
using InssiderFilters = Inssider.Filters.Windows;

namespace RalnoVan.Winssider.Services
{
    ///<inheritdoc></inheritdoc>
    public abstract partial class UIComposer
    {
	    #region Imports

        [Import]
        private WiFiAppStateView _wiFiAppStateView;
        [Import]
        private WiFiAppStateViewModel _wiFiAppStateViewModel;
        [Import]
		private DashboardView _dashboardView;
        [Import]
        protected IRegionManager _regionManager;
        [Import]
        private MenuUserControl _menuControl;
        [Import]
        protected Shell _shell;
        [Import]
        private IEventAggregator _itsEventAggregator;

        #region Analyzer
        
        /// <summary>
        /// InssiderFilters is this file's alias for the Inssider.Filters.Windows namespace.
        /// </summary>
        [Import]
        private InssiderFilters.Views.FilterSelectorsView _filterSelectorsView;
        [Import]
        private InssiderFilters.Views.FilterTabsView _filterTabsView;
        [Import]
        private FiltersAnalyticsService _filtersAnalyticsService;

        #endregion

        #endregion

        /// <summary>
        /// Set up the views and presenters that are unique to overall app views
        /// </summary>
        protected abstract void SetUpAppSpecificViews();
    }
}
