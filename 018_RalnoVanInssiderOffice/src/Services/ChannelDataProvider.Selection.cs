using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// The selection the channel tables set and the channel summary reads.
    /// </summary>
    public partial class ChannelDataProvider
    {
        /// <summary>
        /// A program that composes no access point store still gets the provider (its selection);
        /// no store batch then reaches it.
        /// </summary>
        [ImportingConstructor]
        public ChannelDataProvider(IEventAggregator eventAggregator, [Import(AllowDefault = true)] IAccessPointStore accessPointStore, IChannelBandProvider channelBandProvider)
        {
            _eventAggregator = eventAggregator;
            _itsAccessPointStore = accessPointStore;
            _itsChannelBandProvider = channelBandProvider;
            _itsSwitchingLock = new object();
            _itsNetworkChannels = new List<NetworkChannel>();
            _itsSubscriptionToken = _eventAggregator.GetEvent<ApStoreSentDataEvent>().Subscribe(OnApStoreSentData, true);
        }

        /// <summary>
        /// Keeps the channel and announces it (null when the selection is cleared), so the channel
        /// summary and the group table follow the channel table.
        /// </summary>
        public void SetSelectedChannel(NetworkChannel networkChannel)
        {
            ItsSelectedNetworkChannel = networkChannel;
            _eventAggregator.GetEvent<NetworkChannelSelectedEvent>().Publish(networkChannel);
        }

        public void Dispose()
        {
            if (_itsSubscriptionToken != null)
            {
                _itsSubscriptionToken.Dispose();
                _itsSubscriptionToken = null;
            }
        }
    }
}
