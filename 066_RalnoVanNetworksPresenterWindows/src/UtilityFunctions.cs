using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The navigation sidebar's reads of the user's tier and the scanning state.
    /// </summary>
    internal static class UtilityFunctions
    {
        public static SubscriptionTier SubscriptionTier => (SubscriptionTier)UserSubscriptionTier.ItsTier;

        public static ScanningState GetScanningState(ScanningStateModel scanningStateModel) => scanningStateModel.ItsScanningState;
    }
}
