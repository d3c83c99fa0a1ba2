using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The 6 GHz channel airtime graph: the shared base airtime view model set to the 6 GHz band.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SixGhzChannelAirtimeViewModel : BaseChannelAirtimeViewModel
    {
        [ImportingConstructor]
        public SixGhzChannelAirtimeViewModel(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollectionsService,
            NetworkDrawingSizeInitializer sizeInitializer, IChannelAirtimeBoxPlotService channelAirtimeBoxPlotService, IThresholdDataService thresholdDataService) :
            base(eventAggregator, wiFiCollectionsService, sizeInitializer, channelAirtimeBoxPlotService, thresholdDataService, ChannelBand.SixGHz)
        {
        }
    }
}
