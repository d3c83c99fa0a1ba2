/*
 * Lays out the main window once MEF has filled the imported controllers. Compose places each
 * imported region view and the two band content regions into the region manager, then applies the
 * initial layout, group type and app state. It starts group selection syncing and subscribes to
 * events last. After that, aggregator messages and filter-tab collection changes drive show and
 * hide calls on the main window controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using AppKit;
using Inssider.Filters.Mac.Controllers;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Mac.Controllers;
using RalnoVan.Inssider.Mac.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Controllers;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WiSpy.Services;
using System.Collections.Specialized;
using System.Linq;

namespace RalnoVan.InssiderPlus.Mac
{
    /// <summary>
    /// Every field below is filled by the container, so Compose must be called on an instance the
    /// container built; on one made with new the fields are null.
    /// </summary>
    [Export]
    public class OfficeUIComposer : IDisposable
    {
        const string RunCountKey = "runCount";

        [Import]
        protected MainWindowController _mainWindowController;

        [Import]
        protected FiveGhzViewController _fiveGhzViewController;

        [Import]
        protected TwoGhzViewController _twoGhzViewController;

        [Import]
        protected RegionManager _regionManager;

        [Import]
        protected IEventAggregator _eventAggregator;

        [Import]
        protected SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

        [Import]
        private WiFiAppStateViewModel _itsApplicationState;

        [Import]
        private FilterTabsHandler _itsFilterTabsHandler;

        [Import]
        private TwoGhzGroupViewController _itsTwoGhzGroupViewController;

        [Import]
        private FiveGhzGroupViewController _itsFiveGhzGroupViewController;

        [Import]
        private IAppSettingsAccessor _itsAppSettingsAccessor;

        [Import]
        private IGroupTableSelectionSynchronizer _itsGroupsSelectionSynchronizer;

        /// <summary>
        /// Each lazy entry carries its region name as metadata, and reading Value creates the
        /// controller.
        /// </summary>
        [ImportMany]
        private IEnumerable<Lazy<NSViewController, IRegionViewMetadata>> _itsRegionViews;

        /// <summary>
        /// Contract names tell apart two exports of the same DensityDataProcessor type, one per
        /// band.
        /// </summary>
        [Import("TwoGhzDensityProcessor")]
        private DensityDataProcessor _itsTwoGhzDensityProcessor;

        [Import("FiveGhzDensityProcessor")]
        private DensityDataProcessor _itsFiveGhzDensityProcessor;

        [Import]
        private DataOverTimeViewController _itsGraphFooterViewController;

        [Import]
        private UtilizationViewController _itsUlizationViewController;

        [Import]
        protected FilterTabsViewController _filterTabsViewController;

        [Import]
        protected FilterSelectorsViewController _filterSelectorsViewController;

        [Import]
        private HelpOverlayViewController _helpOverlayViewController;

        public void Compose()
        {
            // Each view exported with region metadata goes into its named region.
            foreach (var regionView in _itsRegionViews)
            {
                var regionName = regionView.Metadata.ItsRegionName;

                _regionManager.SetupView(
                    regionName,
                    regionView.Value.View);
            }

            _regionManager.SetupView(
                "TwoGhzContentRegion",
                _twoGhzViewController.View,
                _itsTwoGhzGroupViewController.View);

            _regionManager.SetupView(
                "FiveGhzContentRegion",
                _fiveGhzViewController.View,
                _itsFiveGhzGroupViewController.View);

            // The initial state is read directly from the current app state and the selected group
            // type. Subscriptions are made only afterwards, so later changes arrive through the
            // handlers.
            SetupContentLayout();
            SetupAppStateState(_itsApplicationState.ItsState);
            // These hides run after the SwitchToGroupType call in SetupContentLayout, so the
            // filter tabs container starts hidden even in network mode with tabs present. It
            // reappears on the next tab change or group switch.
            _mainWindowController.HideDetailsView();
            _mainWindowController.HideFilterTabsContainer();
            _itsGroupsSelectionSynchronizer.StartSynching();
            SubscribeToEvents();
        }

        void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(GroupTypeSelected);
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>().Subscribe(OnWiFiAppStateHasChanged);

            // Any add or remove in the tab collection re-evaluates the container's visibility.
            _itsFilterTabsHandler.ItsFilterTabs.CollectionChanged += OnFilterTabsChanged;

            _eventAggregator.GetEvent<FiveGhzBandToggleEvent>().Subscribe(OnFiveGhzBandToggle);
            _eventAggregator.GetEvent<TwoGhzBandToggleEvent>().Subscribe(OnTwoGhzBandToggle);
            _helpOverlayViewController.CloseHelpOverlayClickedEvent += OnCloseHelpOverlayClicked;
        }

        void OnCloseHelpOverlayClicked(object sender, EventArgs e)
        {
            _mainWindowController.HideHelpOverlayContainer();
        }

        void GroupTypeSelected(GroupTypeSelectionInfo selectionInfo)
        {
            SwitchToGroupType(selectionInfo.ItsGroupType);
        }

        /// <summary>
        /// Channels mode hides both the filter tabs and the filter selectors. Every other group
        /// type shows the selectors, and shows the tab container only when tabs exist. That path
        /// never hides the container; OnFilterTabsChanged hides it when the collection becomes
        /// empty.
        /// </summary>
        void SwitchToGroupType(GroupType in_itsGroupType)
        {
            if (GroupType.Channels == in_itsGroupType)
            {
                _mainWindowController.HideFilterTabsContainer();
                _filterSelectorsViewController.View.Hidden = true;
                _mainWindowController.SwitchToChannelsViews();
                return;
            }

            if (_filterTabsViewController.HasTabsToShow())
            {
                _mainWindowController.ShowFilterTabsContainer();
            }

            _filterSelectorsViewController.View.Hidden = false;
            _mainWindowController.SwitchToNetworkViews();
        }

        /// <summary>
        /// False hides only the right graph; true shows both graphs. So switching 5 GHz back on
        /// also shows the left graph, even if the 2 GHz band was toggled off.
        /// </summary>
        void OnFiveGhzBandToggle(bool in_itsShow)
        {
            if (in_itsShow == false)
            {
                _mainWindowController.HideRightGraph();
            }
            else
            {
                _mainWindowController.ShowBothGraphs();
            }
        }

        /// <summary>
        /// Mirrors the 5 GHz handler for the left graph.
        /// </summary>
        void OnTwoGhzBandToggle(bool in_itsShow)
        {
            if (in_itsShow != true)
            {
                _mainWindowController.HideLeftGraph();
                return;
            }
            _mainWindowController.ShowBothGraphs();
        }

        void OnWiFiAppStateHasChanged(WiFiAppStateType in_newWiFiAppState)
        {
            SetupAppStateState(in_newWiFiAppState);
        }

        void SetupAppStateState(WiFiAppStateType in_itsAppState)
        {
            // The enum's zero value hides the container. Any other state shows it, passing false
            // only for Synching.
            if (in_itsAppState == 0)
            {
                _mainWindowController.HideAppStateContainer();
                return;
            }
            _mainWindowController.ShowAppStateContainer(in_itsAppState != WiFiAppStateType.Synching);
        }

        void OnFilterTabsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Visibility follows the collection alone, whatever the group type. Adding a first tab
            // while in Channels mode therefore shows the container.
            if (_itsFilterTabsHandler.ItsFilterTabs.Any())
            {
                _mainWindowController.ShowFilterTabsContainer();
                return;
            }
            _mainWindowController.HideFilterTabsContainer();
        }

        /// <summary>
        /// Detaches the collection and help overlay handlers; the aggregator subscriptions made in
        /// SubscribeToEvents are not removed here.
        /// </summary>
        public virtual void Dispose()
        {
            _itsFilterTabsHandler.ItsFilterTabs.CollectionChanged -= OnFilterTabsChanged;
            _helpOverlayViewController.CloseHelpOverlayClickedEvent -= OnCloseHelpOverlayClicked;
        }

        void SetupContentLayout()
        {
            _mainWindowController.
                ItsGroupSelectorRegionWidthConstraint.
                Constant = 212;

            _regionManager.SetupViewWithReplacement(
                "DetailsFooterRegion",
                _itsGraphFooterViewController.View);

            // Applies the group type the synchronizer currently holds, so the visible view set
            // matches it from the start.
            SwitchToGroupType(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);
        }
    }
}
