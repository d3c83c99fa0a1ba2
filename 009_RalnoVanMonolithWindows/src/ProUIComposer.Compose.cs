using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.Provisioning.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Monolith.Windows
{
    // The dashboard's regions (049 DashboardView); the menu and progress regions are the shell's (041).
    using RegionNames = RalnoVan.Inssider.Windows.Resources.MagicStrings.RegionNames;

    public partial class ProUIComposer
    {
        private bool _backgroundWebRequestsStarted;

        [ImportingConstructor]
        public ProUIComposer(IEventAggregator eventAggregator, ILocalizer localizer, ScanningStateModel scanningState,
            ITemporaryFolderAccessController temporaryFolderAccessController)
        {
            _eventAggregator = eventAggregator;
            _localizer = localizer;
            _scanningState = scanningState;
            _temporaryFolderAccessController = temporaryFolderAccessController;
        }

        /// <summary>
        /// Places the main screen once MEF has set every view. The composer is made only behind the sign-in gate
        /// (ProModuleDefinition imports it), so the views go into the shell's and the dashboard's regions here; the network list,
        /// channel and client views follow the app state and the selected view type.
        /// </summary>
        public void OnImportsSatisfied()
        {
            if (_uiCompositionStarted)
                return;
            _uiCompositionStarted = true;

            defaultAppInstanceName = _shellViewModel.ItsTitle;
            _regionManager.SetUpView(MainRegionNames.MainContentRegion, _dashboardView);

            _regionManager.SetUpView(MainRegionNames.MenuContentRegion, _menuUserControl);
            _regionManager.SetUpView(MainRegionNames.ProgressContentRegion, _fileProgressView);
            _regionManager.SetUpView(MainRegionNames.ProgressNotificationRegion, _anonymousUsageDataView);
            _regionManager.SetUpView(RegionNames.BANNER_CONTENT_REGION, _bannerDetailsView);
            _regionManager.SetUpView(RegionNames.NAVIGATION_REGION, _navigationView);
            _regionManager.SetUpView(RegionNames.ADAPTER_INFO_REGION, _networkAdapterStatusView);
            _regionManager.SetUpView(RegionNames.ADAPTER_INFO_REGION, _deviceStatus);
            _regionManager.SetUpView(RegionNames.ADAPTER_INFO_REGION, _memoryView);
            _regionManager.SetUpView(RegionNames.CHANNELS_SELECTION_VIEW_REGION, _channelsSelectionView);
            _regionManager.SetUpView(RegionNames.CAPTURE_NAVIGATION_EVENT_GRAPH_REGION, _captureNavigatorEventGraphView);
            _regionManager.SetUpView(RegionNames.NETWORK_GRAPHS_REGION, _graphView);
            _regionManager.SetUpView(RegionNames.TIME_GRAPHS_REGION, _commontimeView);
            _regionManager.SetUpView(RegionNames.TIME_GRAPHS_REGION, _alltimeView);
            _regionManager.SetUpView(RegionNames.TIME_GRAPHS_REGION, _overtimeView);

            _temporaryFolderAccessController.WarnIfTemporaryFolderAccessBlocked();

            _eventAggregator.GetEvent<AppStateChangedEvent>().Subscribe(SwitchOnAppState, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(SwitchOnViewType, ThreadOption.UIThread);
            _eventAggregator.GetEvent<CaptureToFileInProgress>().Subscribe(OfferCaptureFile, ThreadOption.UIThread);
            SwitchOnAppState(_appstateView.ItsViewModel?.ItsAppState ?? TonicAppState.InitializingScanners);
        }

        /// <summary>
        /// Until data arrives the app-state screen covers the dashboard; with data it goes and the network list shows.
        /// </summary>
        private void SwitchOnAppState(TonicAppState newAppState)
        {
            _appState = newAppState;
            if (newAppState != TonicAppState.HasData)
            {
                _regionManager.TrySettingUpView(RegionNames.APPLICATION_STATE_FULL_CONTENT_REGION, _appstateView);
                return;
            }

            ClearRegion(RegionNames.APPLICATION_STATE_FULL_CONTENT_REGION);
            SwitchOnViewType(new ViewTypeSelectedEventArgs(ViewType.Networks));

            // The background web requests (the signed-in user's token and messages) start once, with the first data.
            if (_backgroundWebRequestsStarted)
                return;
            _backgroundWebRequestsStarted = true;
            _eventAggregator.GetEvent<StartBackgroundWebRequestsEvent>().Publish(EventArgs.Empty);
        }

        /// <summary>
        /// When a capture written to file ends (Stop, Save Recent Capture), the save prompt offers to move it out of the
        /// capture folder or to discard it.
        /// </summary>
        private void OfferCaptureFile(bool capturing)
        {
            if (capturing || _continuousWritePcapService.ItsCaptureFilePath == null)
                return;

            _saveCaptureViewModel.ItsFileName = Path.GetFileName(_continuousWritePcapService.ItsCaptureFilePath);
            _saveCaptureView.Show();
        }

        /// <summary>
        /// Puts the selected page into the primary region and its details beside it; ignored before data arrives.
        /// </summary>
        private void SwitchOnViewType(ViewTypeSelectedEventArgs args)
        {
            if (_appState != TonicAppState.HasData)
                return;

            switch (args.ItsViewType)
            {
                case ViewType.Assessment:
                    ReplaceExistingViewsWithNewView(RegionNames.PRIMARY_CONTENT_REGION, _assessmentView);
                    break;
                case ViewType.Networks:
                    ReplaceExistingViewsWithNewView(RegionNames.PRIMARY_CONTENT_REGION, _allEssidsView);
                    ReplaceExistingViewsWithNewView(RegionNames.VIEW_CONTENT_REGION, _essidDetailsView);
                    break;
                case ViewType.BssidDetails:
                    ReplaceExistingViewsWithNewView(RegionNames.VIEW_CONTENT_REGION, _radioDetailsView);
                    break;
                case ViewType.Clients:
                    ReplaceExistingViewsWithNewView(RegionNames.PRIMARY_CONTENT_REGION, _allClientsView);
                    ReplaceExistingViewsWithNewView(RegionNames.VIEW_CONTENT_REGION, _clientDetailsView);
                    break;
                case ViewType.Channels:
                    ReplaceExistingViewsWithNewView(RegionNames.PRIMARY_CONTENT_REGION, _channelsView);
                    ReplaceExistingViewsWithNewView(RegionNames.VIEW_CONTENT_REGION, _percentageBusyView);
                    _regionManager.TrySettingUpView(RegionNames.VIEW_CONTENT_REGION, _waterfallView);
                    break;
            }
        }

        private void ReplaceExistingViewsWithNewView(string regionName, UserControl newView)
        {
            ClearRegion(regionName);
            _regionManager.TrySettingUpView(regionName, newView);
        }

        private void ClearRegion(string regionName)
        {
            foreach (var currentView in _regionManager.Regions[regionName].Views.ToList())
            {
                _regionManager.Regions[regionName].Remove(currentView);
            }
        }
    }
}
