using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.WiFiAnalytics.Models;
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The 6 GHz spectrum graph: the shared base view model set to the 6 GHz band, one instance
    /// for every view that imports it (as FiveGhzGraphViewModel is for 5 GHz).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SixGhzGraphViewModel : BaseSpectrumGraphViewModel
    {
        [ImportingConstructor]
        public SixGhzGraphViewModel(IEventAggregator eventAggregator, NetworkDrawingSizeInitializer networkDrawingSizeInitializer, IWiFiCollectionsService wiFiCollections, ScanningStateModel scanningStateModel)
            : base(eventAggregator, networkDrawingSizeInitializer, wiFiCollections, ChannelBand.SixGHz, scanningStateModel)
        {
        }
    }
}
