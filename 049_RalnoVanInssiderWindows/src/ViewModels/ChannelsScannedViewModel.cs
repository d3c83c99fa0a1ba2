/*
 * Holds the state for the channels-scanned view and is exported through MEF so the view can import
 * it. Channel buttons are kept in separate observable lists for the 2.4 GHz and 5 GHz bands. Each
 * list is paired with a CollectionViewSource, which the view binds to through the public
 * properties. It also keeps an event aggregator, a packet scanner service, a hardware-support flag
 * and a skip-selection command.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [System.ComponentModel.Composition.Export]
    public class ChannelsScannedViewModel : NotificationObject
    {
        private readonly IEventAggregator _EventAggregator;
        private readonly IPacketScannerService _PacketScannerService;

        private bool _SupportedHardwareFlag;

        /// <summary>
        /// Starts as an empty list rather than null, so it can be enumerated before any groups are
        /// added.
        /// </summary>
        private List<ChannelsGroupModel> _ChannelsGroupModel = new List<ChannelsGroupModel>();

        private ObservableCollection<ChannelsScannedViewButtonModel> _TwoFourGHzChannelsButtonList = new ObservableCollection<ChannelsScannedViewButtonModel>();
        private ObservableCollection<ChannelsScannedViewButtonModel> _FiveGHzChannelsButtonList = new ObservableCollection<ChannelsScannedViewButtonModel>();

        private System.Windows.Data.CollectionViewSource _ChannelSourceTwoFourGHzChannels = new System.Windows.Data.CollectionViewSource();
        private System.Windows.Data.CollectionViewSource _ChannelSourceFiveGHzChannels = new System.Windows.Data.CollectionViewSource();


        private DelegateCommand _ChannelsSkipSelectionCompletedCommand;
        public bool ItsShowChannelsScannedViewFlag { get; set; }
        public System.Windows.Data.CollectionViewSource ItsTwoFourGHzChannels { get; set; }
        public System.Windows.Data.CollectionViewSource ItsFiveGHzChannels { get; set; }

        public DelegateCommand ItsChannelsSkipSelectionCompletedCommand { get; set; }
    }
}
