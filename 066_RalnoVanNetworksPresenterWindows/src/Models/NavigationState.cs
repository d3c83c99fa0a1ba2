using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Data model to track the navigation state, so we can properly switch from one view to the other
    /// </summary>
    public class NavigationState
    {
        /// <summary>
        /// All five values are plain settable properties with no change notification, so views pick
        /// up only the values present when they read this object.
        /// </summary>
        public ScanningState ItsScanningState { get; set; }
        public IEssidDetails ItsSelectedEssid { get; set; }
        public IBssidDetails ItsSelectedBssid { get; set; }
        public IClientDetails ItsSelectedClient { get; set; }
        public ViewType ItsViewType { get; set; }
    }
}
