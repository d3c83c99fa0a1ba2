using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.Winssider.Resources;

namespace RalnoVan.Winssider.Services
{
    // RalnoVan.MagicStrings (026) would be found first from inside RalnoVan.*; the region names are Winssider's.
    using MagicStrings = RalnoVan.Winssider.Resources.MagicStrings;

    public abstract partial class UIComposer
    {
        /// <summary>
        /// Places the views every edition shares into the shell's regions (the dashboard in the main content region,
        /// the menu bar in the menu region, as 009 ProUIComposer does) and the dashboard's (the region names of
        /// <see cref="MagicStrings.RegionNames"/>), then the edition's own views. Called from the module's ComposeUI,
        /// so only once the licence is verified.
        /// </summary>
        public void Compose()
        {
            // The dashboard carries the content regions; it and the menu bar go to the shell's regions (041 MainRegionNames).
            _regionManager.SetUpView(MainRegionNames.MainContentRegion, _dashboardView);

            _regionManager.SetUpView(MainRegionNames.MenuContentRegion, _menuControl);
            _regionManager.SetUpView(MagicStrings.RegionNames.APPLICATION_STATE_CONTENT_REGION, _wiFiAppStateView);
            _regionManager.SetUpView(MagicStrings.RegionNames.FILTER_SELECTORS_CONTENT_REGION, _filterSelectorsView);
            _regionManager.SetUpView(MagicStrings.RegionNames.FILTER_TABS_CONTENT_REGION, _filterTabsView);

            SetUpAppSpecificViews();

            // The app state panel follows the licence registration, as the Mac composer's handlers do: while the
            // registration window waits it shows the registration state, and a registered key ends that state.
            _itsEventAggregator.GetEvent<RegistrationAwaitingEvent>()
                .Subscribe(e => _wiFiAppStateViewModel.ForceStateTo(WiFiAppStateType.LicenseRegistration), true);
            _itsEventAggregator.GetEvent<KeySuccessfullyRegisteredEvent>().Subscribe(license =>
            {
                if (_wiFiAppStateViewModel.ItsState == WiFiAppStateType.AwaitingRegistration)
                    _wiFiAppStateViewModel.ResetToDefaultState();
            }, true);
        }
    }
}
