namespace RalnoVan.InssiderPro
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Diagnostics;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using RalnoVan.Cloud.Events;
	using RalnoVan.Cloud.Interfaces;
	using RalnoVan.Cloud.Windows.Services;
	using RalnoVan.Cloud.Windows.Views;
	using RalnoVan.Infrastructure.Events;
	using RalnoVan.Infrastructure.Interfaces;
	using RalnoVan.Infrastructure.Windows.MenuManager;
	using RalnoVan.Infrastructure.Windows.UI;
	using RalnoVan.Infrastructure.Windows.ViewModels;
	using RalnoVan.InssiderPro.Enums;
	using RalnoVan.InssiderPro.Events;
	using RalnoVan.InssiderPro.Services;
	using RalnoVan.InssiderPro.Views;
	using RalnoVan.Inssider.Enums;
	using RalnoVan.Inssider.Events;
	using RalnoVan.Inssider.Interfaces;
	using RalnoVan.Inssider.Services;
	using RalnoVan.Inssider.Windows.Events;
	using RalnoVan.Inssider.Windows.Services;
	using RalnoVan.Inssider.Windows.ViewModels;
	using RalnoVan.Inssider.Windows.Views;
	using RalnoVan.NetworksPresenter.Windows.Helpers;
	using RalnoVan.NetworksPresenter.Windows.Views;
	using RalnoVan.Provisioning.Events;
	using RalnoVan.Provisioning.Models;
	using RalnoVan.Provisioning.Services;
	using RalnoVan.Tonic.Common.Events;
	using RalnoVan.WiFi.Core.Enums;
	using RalnoVan.WiFi.Core.Events;
	using RalnoVan.WiFiAnalytics.Interfaces;
	using RalnoVan.WiFiAnalytics.Models;
	using RalnoVan.WiFiAnalytics.Services;
	using RalnoVan.WiSpy.Services;
	using Microsoft.Practices.Prism.Regions;

	/// <summary>
	/// A controller class to compose the UI.
	/// </summary>
	[Export]
	public partial class ProUIComposer
	{
		#region Fields
		/// <summary>
		/// This is the starting band that the first band event is compared against.
		/// </summary>
		private ChannelBand _channelBand = ChannelBand.Band2ghz;
		private readonly IEventAggregator _eventAggregator;
		private InssiderAppState _currentAppState;
		private readonly ILocalizer _localizer;
		/// <summary>
		/// The view for the Dashboard we are running.  
		/// </summary>
		[Import]
		protected DashboardView _dashboardView;

		/// <summary>
		/// The view model for the Dashboard we are running.  
		/// </summary>
		[Import]
		protected DashboardViewModel _dashboardViewModel;

		/// <summary>
		/// The region manager used to place the views.
		/// </summary>
		[Import]
		protected IRegionManager _regionManager;

		/// <summary>
		/// Menu interface.
		/// </summary>
		[Import]
		private MenuUserControl _menuUserControl;

		[Import]
		private WiFiAnalyticsService _wifiAnalyticsService;

		/// <summary>
		/// A reference to the shell in use.  This is required for various operations.
		/// </summary>
		[Import]
		protected Shell _shell;

		/// <summary>
		/// A reference to the shell view model in use.
		/// </summary>
		[Import]
		protected ShellViewModel _shellViewModel;

		[Import]
		private AppStateView _appStateView;

		[Import]
		private ChannelsTableView _channelsView;

		[Import]
		private GraphsView _graphsView;

		[Import]
		private FiveGhzView _fiveGhzView;

		[Import]
		private TwoGhzView _twoGhzView;

		[Import]
		private SixGhzView _sixGhzView;

		[Import]
		private StarredNetworkSelectorView _starredNetworkSelectorView;

		[Import]
		private SearchView _searchView;

		[Import]
		private UserProfileView _userProfileView;

		[Import]
		private ExpertControlsView _expertControlsView;

		[Import]
		private SiteOnRampartView _siteOnRampartView;

		[Import]
		private AllEssidsView _allEssidsView;

		[Import]
		private EssidDetailsView _essidsDetailView;

		[Import]
		private RadioDetailsView _radioDetailsView;

		[Import]
		private ClientDetailsView _clientDetailsView;

		[Import]
		private AllClientsView _allClientsView;

		[Import]
		private StarredNetworkDashboardView _starrredNetworkDashboardView;

		/// <summary>
		/// the Spectrum Analyzer <see cref="ISweepDeviceManager"/>. 
		/// </summary>
		[Import]
		private ISweepDeviceManager _sweepDeviceManager;

		/// <summary>
		/// The SpectrumAnalyzer <see cref="ChannelSpectrumDataProvider"/> 
		/// </summary>
		[Import]
		private ChannelSpectrumDataProvider _channelSpectrumDataProvider;

		/// <summary>
		/// The status of the current network adapter
		/// </summary>
		[Import]
		private NetworkAdapterStatusView _networkAdapterStatusView;

		/// <summary>
		/// The 'Status' view for SweepDevices (SpectrumAnalyzer and WiSPy)
		/// </summary>
		[Import]
		private SweepDeviceStatusView _sweepDeviceStatusView;

		/// <summary>
		/// A small view to show the application's version
		/// </summary>
		[Import]
		private VersionView _versionView;

		[Import]
		private SoftwareUpdater _softwareUpdater;

		/// <summary>
		/// A reference to the User being used by the application
		/// </summary>
		[Import]
		private User _user;

		/// <summary>
		/// The application settings accessor
		/// </summary>
		[Import]
		private IAppSettingsAccessor _appSettingsAccessor;

		[Import]
		private BottomNotificationView _bottomNotification;

		[Import]
		private StatusBarCallToActionView _statusBarCallToAction;

		[Import]
		private ToastView _toastView;

		/// <summary>
		/// the UI view for capturing the room survey
		/// </summary>
		[Import]
		private CaptureRoomSnapshotView _captureRoomSnapshotView;

		/// <summary>
		/// the UI view for selecting the site
		/// </summary>
		[Import]
		private SelectSiteView _selectSiteView;

		/// <summary>
		/// the UI view for selecting the room
		/// </summary>
		[Import]
		private SelectRoomView _selectRoomView;

		/// <summary>
		/// the UI view for no room available view
		/// </summary>
		[Import]
		private NoRoomAvailableView _noRoomAvailableView;

		/// <summary>
		/// view for an uninitialized site
		/// </summary>
		[Import]
		private SiteUninitializedView _siteUninitializedView;

		/// <summary>
		/// view for creating the site
		/// </summary>
		[Import]
		private CreateSiteView _createSiteView;

		/// <summary>
		/// The background web service
		/// </summary>
		[Import]
		private BackgroundWebService _backgroundWebService;

		/// <summary>
		/// The user action reporter
		/// </summary>
		[Import]
		private UserActionReporter _userActionReporter;

		/// <summary>
		/// The status of the current network adapter
		/// </summary>
		[Import]
		private NetworkAdapterStatusView _adapterStatusView;

		/// <summary>
		/// the scan controller interface
		/// </summary>
		[Import]
		private IScannerController _scanController;

		/// <summary>
		/// The client meta data service which handles getting the IEEE OUI information
		/// </summary>
		[Import]
		private IClientMetaDataService _clientMetaDataService;

		/// <summary>
		/// The access point meta data service which handles getting the star information
		/// </summary>
		[Import]
		private IAccessPointMetaDataService _accessPointMetaDataService;

		/// <summary>
		/// The service to handle getting the aliased SSIDs if any
		/// </summary>
		[Import]
		private AccessPointAliasCacheService _aliasCacheService;

		/// <summary>
		/// Service to retrieve the gravatar image
		/// </summary>
		[Import]
		private GravatarRetrievalService _gravatarRetrievalService;

		/// <summary>
		/// A reference to a <see cref="ClientFrameStatsHelper"/>, which enables keeping track of 
		/// client frame stats (total, unicast, multicast).
		/// </summary>
		[Import]
		private ClientFrameStatsHelper _clientFrameStatsHelper;

		[Import]
		private HelpOverlayView _helpView;

		/// <summary>
		/// The onboarding overlay view
		/// </summary>
		[Import]
		private OnboardingOverlayView _onboardingOverlay;

		/// <summary>
		/// The onboarding instruction view
		/// </summary>
		[Import]
		private OnboardingInstructionView _onboardingInstruction;

		/// <summary>
		/// An object to keep track of the start up tasks(P&H)
		/// </summary>
		[Import]
		private AppStartUpManager _appStartUpManager;

		/// <summary>
		/// The anonymous usage data request view
		/// </summary>
		[Import]
		private AnonymousUsageDataView _anonymousUsageDataView;

		[Import]
		private NavigationSidebarView _navigationSidebarView;

		[Import]
		private ContextualSidebarView _contextualSidebarView;

		/// <summary>
		/// This is captured once from the shell and is the base for every later title.
		/// </summary>
		private string _originalWindowTitle;

		/// <summary>
		/// This is set on the first entry into HasData and never cleared.
		/// </summary>
		private bool _didSendPnHRequest;

		#endregion // Fields

		#region Constructors


		/// <summary>
		/// Initializes a new instance of the <see cref="ProUIComposer"/> class.
		/// </summary>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="localizer">The localizer.</param>
		[ImportingConstructor]
		public ProUIComposer(IEventAggregator eventAggregator, ILocalizer localizer)
		{
			_eventAggregator = eventAggregator;
			InitializeComposer();
			_localizer = localizer;
			// Subscribing comes last so that every handler below sees both _eventAggregator and
			// _localizer assigned.
			Subscribe();
		}
		#endregion // Constructors

		#region Subscription Setup
		/// <summary>
		/// Subscribes to the events needed by the view model.
		/// </summary>
		private void Subscribe()
		{
			_eventAggregator.GetEvent<ViewTypeSelectedEvent>().SubscribeOnUIThread(SubscribeToPcapParse);
			// These handlers use plain Subscribe and run on the publishing thread, unlike the
			// SubscribeOnUIThread handlers.
			_eventAggregator.GetEvent<ResumeScanningRequestEvent>().Subscribe(ResumeScanningRequestEventCallback);
			_eventAggregator.GetEvent<RoomSnapshotErrorEvent>().SubscribeOnUIThread(OnSnapshotUploadErrorEvent);
			_eventAggregator.GetEvent<AppStateChangedEvent>().SubscribeOnUIThread(SubscribeToPcapParse);
			_eventAggregator.GetEvent<ScanningStateChangedEvent>().SubscribeOnUIThread(SubscribeToPcapParse);
			_eventAggregator.GetEvent<NewBssidEvent>().SubscribeOnUIThread(OnBottomNotificationEvent);
			_eventAggregator.GetEvent<ShowHelpRequestedEvent>().SubscribeOnUIThread(SubscribeToShowHelpRequest);
			_eventAggregator.GetEvent<SeeAllNetworksEvent>().SubscribeOnUIThread(SeeAllNetworksRequestCallback);
			_eventAggregator.GetEvent<PcapParseRequestEvent>().Subscribe(PcapParseRequestCallback);
			_eventAggregator.GetEvent<ClearViewsRequestEvent>().SubscribeOnUIThread(ClearViewsRequestCallback);
			_eventAggregator.GetEvent<RoomSnapshotTakenEvent>().SubscribeOnUIThread(OnRoomSnapshotUploadedEvent);
			_eventAggregator.GetEvent<OnboardingRequestedEvent>().SubscribeOnUIThread(SubscribeToOnboardingRequest);
			_eventAggregator.GetEvent<DarkModeEvent>().SubscribeOnUIThread(SetDarkModeOnUIThread);
			_eventAggregator.GetEvent<ChannelBandVisibilityEvent>().Subscribe(ChangeBandViewForChannelBand);
		}

		private void OnBottomNotificationEvent(System.EventArgs eventArgs)
		{
			_eventAggregator.GetEvent<BottomNotificationEvent>().Publish(new NotificationEventArgs("Test notification!"));
		}
		private void OnSnapshotUploadErrorEvent(System.EventArgs eventArgs)
		{
			_eventAggregator.GetEvent<ToastEvent>()
				.Publish(new NotificationEventArgs(string.Format(_localizer.Localize("RoomSnaphshotUploadFailed"))));
		}
		private void OnRoomSnapshotUploadedEvent(string siteName)
		{
			// The site name fills the first placeholder of the localized message.
			_eventAggregator.GetEvent<ToastEvent>().Publish(new NotificationEventArgs(string.Format(_localizer.Localize("snapshotSuccessToastMessage"), siteName)));
		}
		private void SeeAllNetworksRequestCallback(System.EventArgs eventArgs)
		{
			// Scanning of all networks is requested before the Network view is selected. The view
			// switch itself still depends on the app state being HasData.
			_eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(System.EventArgs.Empty);
			_eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.Network);
		}
		private void SubscribeToOnboardingRequest(int enterOnboardingMode)
		{
			// Any non-zero mode counts as onboarding, including values the switch below does not
			// handle.
			_dashboardViewModel.ItsInOnboardingModeFlag = enterOnboardingMode != 0;

			// The overlay is a single view instance, and a WPF element can have only one parent.
			// The other region is always cleared before the overlay is placed in its target
			// region. Modes 1, 2 and 4 use the alternate region and mode 3 uses the primary one.
			// Any other non-zero mode leaves both overlay regions untouched.
			switch (enterOnboardingMode)
			{
				case 0:
					ClearRegion("OnboardingOverlay");
					ClearRegion("OnboardingOverlayAlternate");
					break;
				case 1:
				case 2:
				case 4:
					ClearRegion("OnboardingOverlay");
					_regionManager.TrySettingUpView("OnboardingOverlayAlternate", _onboardingOverlay);
					break;
				case 3:
					ClearRegion("OnboardingOverlayAlternate");
					_regionManager.TrySettingUpView("OnboardingOverlay", _onboardingOverlay);
					break;
			}

			// The instruction view follows the flag alone: it is shown for every non-zero mode and
			// removed only for 0.
			if (enterOnboardingMode == 0)
			{
				ClearRegion("OnboardingInstruction");
			}
			else
			{
				_regionManager.TrySettingUpView("OnboardingInstruction", _onboardingInstruction);
			}
		}

		private void SubscribeToShowHelpRequest(bool show)
		{
			if (show)
			{
				_regionManager.SetUpView("Overlay", _helpView, false);
			}
			else
			{
				ClearRegion("Overlay");
			}
		}
		private void SetDarkModeOnUIThread(bool isDarkMode)
		{

			Skin skin = isDarkMode ? Skin.Dark : Skin.Light;

			// The colour calculator takes the inverse flag: a light scheme is used when dark mode
			// is off.
			ColorCalculator.LightColorScheme = !isDarkMode;
			GraphColorService.UseDarkModeFlag = isDarkMode;
			((App)System.Windows.Application.Current).ChangeSkin(skin);
		}
		/// <summary>
		/// These three overloads share one name, and each event subscription picks its overload by
		/// the event's payload type.
		/// </summary>
		private void SubscribeToPcapParse(InssiderAppState newState)
		{
			SwitchOnAppState(newState);
		}
		private void SubscribeToPcapParse(ViewType type)
		{
			SwitchOnViewType(type);
		}
		private void SubscribeToPcapParse(ScanningState scanState)
		{
			SwitchOnScanningState(scanState);
		}
		private void PcapParseRequestCallback(string siteName)
		{
			SetWindowTitle(siteName);
			// The pcap is parsed as the 802.11 capture of a capture file parse request (the scanner controller loads it).
			_eventAggregator.GetEvent<CaptureFileParseRequestEvent>().Publish(new CaptureFileParseRequestEventArgs(null, siteName, null, false));
		}

		private void SetWindowTitle(string siteName)
		{
			// For example, a base title "App" and site "Lab" give "App - Lab". If no base title
			// has been captured yet, a null formats as empty, giving " - Lab".
			_shellViewModel.ItsTitle = string.Format("{0} - {1}", _originalWindowTitle, siteName);
		}
		private void ClearViewsRequestCallback(System.EventArgs stateChangeRequestEvent)
		{
			// A clear request resets the dashboard to the network list, and only once data is
			// present.
			SwitchOnScanningState(ScanningState.Scanning);
		}
		private void SetWindowTitle()
		{
			// This restores the captured base title, without the site name or trial suffix. Before
			// a base title is captured, this sets the title to null.
			_shellViewModel.ItsTitle = _originalWindowTitle;
		}
		private void ResumeScanningRequestEventCallback(System.EventArgs eventArguments)
		{
			SetWindowTitle();
		}
		#endregion // Subscription Setup

		#region View Switching

		/// <summary>
		/// Replaces all UserControls with the given name with the one given
		/// </summary>
		/// <param name="regionName">The name of the region we are loading views into</param>
		/// <param name="newView">The new view to be added</param>
		protected void ReplaceExistingViewsWithNewView(string regionName, UserControl newView)
		{
			//Remove the current views from the view lists, lest they get displayed twice
			ClearRegion(regionName);

			//Then add the new ones
			_regionManager.TrySettingUpView(regionName, newView);
		}

		private void ClearRegion(string regionName)
		{
			// This removes every view from the named region, and an empty region is left
			// unchanged.
			foreach (var currentView in _regionManager.Regions[regionName].Views.ToList())
			{
				_regionManager.Regions[regionName].Remove(currentView);
			}
		}
		private void SwitchOnAppState(InssiderAppState newAppState)
		{
			string message = string.Format("App State Switched to {0}", newAppState);
			// Every call is traced, including repeats that return early.
			Trace.WriteLine(message);
			// A repeated state returns here, so the views, background requests and title are not
			// reset.
			if (_currentAppState == newAppState)
				return;
			// The state must be stored before the switch, because SwitchOnScanningState only
			// changes views once _currentAppState is HasData.
			_currentAppState = newAppState;
			switch (newAppState)
			{
				// Both start-up states show the same initializing screen, and only HasData removes
				// it.
				case InssiderAppState.InitializingScanners:

					//We set up the initializing screen as the default (but not exclusive) option
					_regionManager.TrySettingUpView("InitializingScreen", _appStateView);
					break;

				case InssiderAppState.StartingScanning:

					//We set up the initializing screen as the default (but not exclusive) option
					_regionManager.TrySettingUpView("InitializingScreen", _appStateView);
					break;

				case InssiderAppState.HasData:

					ClearRegion("InitializingScreen");
					// Entering HasData resets the dashboard through the Scanning branch, which
					// shows the network list.
					SwitchOnScanningState(ScanningState.Scanning);
					StartBackgroundWebRequests();
					break;
			}

			// The base title is captured only once, and only after the shell has a non-empty
			// title. This keeps later calls from appending the suffix twice. For example, "App"
			// becomes "App - Limited Mode".
			if (!string.IsNullOrEmpty(_originalWindowTitle) || string.IsNullOrEmpty(_shellViewModel?.ItsTitle))
				return;

			//Set the window's title
			_originalWindowTitle = _shellViewModel?.ItsTitle;

			if (_user != null)
			{
				if (_user.ItsInTrialFlag)
				{
					if (_shellViewModel != null)
					{
						_shellViewModel.ItsTitle = _originalWindowTitle + " - Limited Mode";
					}
				}
			}
		}
		private void StartBackgroundWebRequests()
		{
			// Background requests are started at most once per composer, however often HasData is
			// entered.
			if (_didSendPnHRequest)
				return;

			_didSendPnHRequest = true;
			_eventAggregator.GetEvent<StartBackgroundWebRequestsEvent>().Publish(System.EventArgs.Empty);
		}
		private void SwitchOnScanningState(ScanningState newScanState)
		{
			if (_currentAppState != InssiderAppState.HasData)
			{
				// Until data arrives, scan-state changes are dropped. The app-state handler is
				// removed and re-added, so at most one subscription from this delegate remains. C#
				// delegates made from the same method and target compare equal.
				_eventAggregator.GetEvent<AppStateChangedEvent>().Unsubscribe(SubscribeToPcapParse);
				_eventAggregator.GetEvent<AppStateChangedEvent>().SubscribeOnUIThread(SubscribeToPcapParse);
				return;
			}

			// States not listed leave the dashboard contents as they are.
			switch (newScanState)
			{
				case ScanningState.Scanning:
					ReplaceExistingViewsWithNewView("DashboardContents", _allEssidsView);
					break;
				case ScanningState.NoSite:
					ReplaceExistingViewsWithNewView("DashboardContents", _essidsDetailView);
					break;
				case ScanningState.NoRoom:
					ReplaceExistingViewsWithNewView("DashboardContents", _radioDetailsView);
					break;
				case ScanningState.UploadingSnapshot:
					ReplaceExistingViewsWithNewView("DashboardContents", _clientDetailsView);
					break;
			}
		}
		private void SwitchOnViewType(ViewType newViewType)
		{
			// View selections made before data arrives are ignored, not queued.
			if (_currentAppState != InssiderAppState.HasData)
				return;
			// View types not listed leave the dashboard contents unchanged.
			switch (newViewType)
			{
				case ViewType.Network:
					ReplaceExistingViewsWithNewView("DashboardContents", _allEssidsView);
					break;
				case ViewType.Channels:
					ReplaceExistingViewsWithNewView("DashboardContents", _channelsView);
					break;
				case ViewType.Client:
					ReplaceExistingViewsWithNewView("DashboardContents", _allClientsView);
					break;
				case ViewType.Starred:
					ReplaceExistingViewsWithNewView("DashboardContents", _starrredNetworkDashboardView);
					break;
				case ViewType.Energy:
					ReplaceExistingViewsWithNewView("DashboardContents", _captureRoomSnapshotView);
					break;
			}

		}
		private void ChangeBandViewForChannelBand(ChannelBand newChannelBand)
		{
			// The band starts as Band2ghz, so an initial 2.4 GHz event changes nothing. Unlike
			// view-type selection, this switch does not check the app state.
			if (_channelBand == newChannelBand)
				return;
			_channelBand = newChannelBand;
			// Only 6 GHz has its own view; every other band shows the shared graphs view.
			if (_channelBand == ChannelBand.Band6ghz)
			{
				ReplaceExistingViewsWithNewView("DashboardContents", _sixGhzView);
			}
			else
			{
				ReplaceExistingViewsWithNewView("DashboardContents", _graphsView);
			}
		}
		#endregion // View Switching

		/// <summary>
		/// Sets up the views which show up in all InSSIDers
		/// </summary>
		protected void SetUpAppSpecificViews()
		{
			// The initializing screen is placed before any state is applied, so it shows until
			// HasData clears it.
			_regionManager.TrySettingUpView("InitializingScreen", _appStateView);

			// SpectrumPageContents receives several views, here and for higher tiers below.
			_regionManager.SetUpView("SpectrumPageContents", _sweepDeviceStatusView, false);
			_regionManager.SetUpView("Splash", _anonymousUsageDataView, false);
			_regionManager.SetUpView("SorryOverlay", _searchView, false);
			_regionManager.SetUpView("StarredNetworkAnalytics", _userProfileView, false);
			_regionManager.SetUpView("OnRamp", _siteOnRampartView, false);
			_regionManager.SetUpView("BottomNotification", _bottomNotification, false);
			// Tiers below 3 get only the views above; the sidebar, graphs, toast and settings
			// views are set up for tier 3 and higher.
			if ((int)UserSubscriptionTier.ItsTier < 3)
			{
				return;
			}
			_regionManager.SetUpView("TwoGhzGraph", _twoGhzView, false);
			_regionManager.SetUpView("NavigationSidebar", _navigationSidebarView, false);
			_regionManager.SetUpView("StarredNetworkSelector", _starredNetworkSelectorView, false);
			_regionManager.SetUpView("Toast", _toastView, false);
			_regionManager.SetUpView("SpectrumPageContents", _statusBarCallToAction, false);
			_regionManager.SetUpView("SpectrumPageContents", _networkAdapterStatusView, false);
			_regionManager.SetUpView("ContextualSidebar", _contextualSidebarView, false);
			_regionManager.SetUpView("FiveGhzGraph", _fiveGhzView, false);
			_regionManager.SetUpView("DashboardContents", _graphsView, false);
			_regionManager.SetUpView("SpectrumPageContents", _versionView, false);
			_regionManager.SetUpView("Settings", _expertControlsView, false);
		}
		#region Control Composition
		/// <summary>
		/// Composes the UI.
		/// </summary>
		public void Compose()
		{
			// The dashboard and menu are set up for every user, before any tier or state checks.
			_regionManager.SetUpView("AppContainer", _dashboardView, false);
			_regionManager.SetUpView("NavigationSidebar", _menuUserControl, false);

			// Without an app-state view model, only the dashboard and menu are composed, and no
			// state is applied.
			if (_appStateView.ItsViewModel == null)
				return;

			SetUpAppSpecificViews();
			// The current state is applied straight away instead of waiting for the next
			// AppStateChangedEvent.
			SwitchOnAppState(_appStateView.ItsViewModel.ItsAppState);
		}
		#endregion // Control Composition
	}
}
