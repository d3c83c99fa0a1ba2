using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFiAnalytics.Models;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The 2.4 GHz waterfall: the shared base waterfall view model set to the 2.4 GHz band.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TwoGhzWaterfallViewModel : BaseWaterfallViewModel
    {
        [ImportingConstructor]
        public TwoGhzWaterfallViewModel(IEventAggregator eventAggregator, NetworkDrawingSizeInitializer networkDrawingSizeInitializer, ScanningStateModel scanningStateModel,
            ICaptureNavigationWindowService captureNavigationWindowService)
            : base(eventAggregator, networkDrawingSizeInitializer, ChannelBand.TwoPointFourGHz, scanningStateModel, captureNavigationWindowService)
        {
        }
    }
}
