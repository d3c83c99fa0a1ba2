/*
 * Provides the 5 GHz version of the channel airtime view model. The constructor passes every
 * imported service to BaseChannelAirtimeViewModel with ChannelBand.FiveGhz, so all airtime
 * behavior comes from the base class.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// With the Shared policy, the container creates one instance and gives that same instance to
    /// every importer.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FiveGhzChannelAirtimeViewModel : BaseChannelAirtimeViewModel
    {
        [ImportingConstructor]
        public FiveGhzChannelAirtimeViewModel(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollectionsService,
            NetworkDrawingSizeInitializer sizeInitializer, IChannelAirtimeBoxPlotService channelAirtimeBoxPlotService, IThresholdDataService thresholdDataService) :
            base(eventAggregator, wiFiCollectionsService, sizeInitializer, channelAirtimeBoxPlotService, thresholdDataService, ChannelBand.FiveGhz)
        {

        }
    }
}
