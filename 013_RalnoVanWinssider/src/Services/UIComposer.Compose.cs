using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Winssider.Resources;

namespace RalnoVan.Winssider.Services
{
    // RalnoVan.MagicStrings (026) would be found first from inside RalnoVan.*; the region names are Winssider's.
    using MagicStrings = RalnoVan.Winssider.Resources.MagicStrings;

    public abstract partial class UIComposer
    {
        /// <summary>
        /// Places the views every edition shares into the shell and its regions (the region names of
        /// <see cref="MagicStrings.RegionNames"/>), then the edition's own views. Called from the module's
        /// ComposeUI, so only once the licence is verified.
        /// </summary>
        public void Compose()
        {
            // The shell holds no region of its own; the dashboard carries the content regions.
            _shell.Content = _dashboardView;

            _regionManager.SetUpView(MagicStrings.RegionNames.APPLICATION_STATE_CONTENT_REGION, _wiFiAppStateView);
            _regionManager.SetUpView(MagicStrings.RegionNames.FILTER_SELECTORS_CONTENT_REGION, _filterSelectorsView);
            _regionManager.SetUpView(MagicStrings.RegionNames.FILTER_TABS_CONTENT_REGION, _filterTabsView);

            SetUpAppSpecificViews();
        }
    }
}
