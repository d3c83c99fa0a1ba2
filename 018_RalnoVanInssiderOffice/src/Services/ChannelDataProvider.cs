/*
 * Turns access point store data into per-channel summaries and publishes them. When the store
 * reports a batch, OnApStoreSentData gets the current band from IChannelBandProvider, builds one
 * NetworkChannel per channel through MakeNetworkChannel, and swaps the new list in. The list and
 * the selected channel are replaced together under _itsSwitchingLock. The list is published with
 * ChannelDataAvailableEvent only after that lock is released.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Inssider.Office.Services
{
    [Export(typeof(IChannelDataProvider))]
    [Export(typeof(ChannelDataProvider))]
    public partial class ChannelDataProvider : IDisposable, IChannelDataProvider
    {
        private readonly IAccessPointStore _itsAccessPointStore;
        private readonly IChannelBandProvider _itsChannelBandProvider;
        private SubscriptionToken _itsSubscriptionToken;
        private readonly IEventAggregator _eventAggregator;
        private IList<NetworkChannel> _itsNetworkChannels;
        private object _itsSwitchingLock;
        private NetworkChannel _itsSelectedNetworkChannel;

        public NetworkChannel ItsSelectedNetworkChannel
        {
            get
            {
                return _itsSelectedNetworkChannel;
            }
            private set
            {
                _itsSelectedNetworkChannel = value;
            }
        }

        /// <summary>
        /// After each batch of the access point store, one channel per channel of the band: the
        /// networks on it as their primary channel, the ones whose span overlaps it, and the peak
        /// signal of each. The selected channel is kept as the new channel of its number.
        /// </summary>
        private void OnApStoreSentData(ApStoreEventArgs args)
        {
            IList<NetworkChannel> networkChannels;
            lock (_itsSwitchingLock)
            {
                // A fresh list is built for each batch and never changed afterwards, so the
                // reference taken below can be published outside the lock.
                _itsNetworkChannels = ChannelFactory.GetChannelsByBand(_itsChannelBandProvider.ItsChannelBand, false)
                    .Select(MakeNetworkChannel).ToList();
                NetworkChannel selected = ItsSelectedNetworkChannel;
                if (selected != null)
                {
                    // Example: channel 6 was selected and the new list has a channel 6, so the
                    // selection becomes that new object with this batch's networks. If the band
                    // changed and channel 6 is absent, the old object stays selected.
                    ItsSelectedNetworkChannel = _itsNetworkChannels.FirstOrDefault(channel => channel.ItsChannelNumber == selected.ItsChannelNumber) ?? selected;
                }
                networkChannels = _itsNetworkChannels;
            }
            // Handlers run without the lock held.
            _eventAggregator.GetEvent<ChannelDataAvailableEvent>().Publish(networkChannels);
        }

        private NetworkChannel MakeNetworkChannel(Channel channel)
        {
            List<IAccessPoint> onChannel = _itsAccessPointStore.GetCoChannelNetworkDataListForChannel(channel.ItsChannelNumber);
            List<IAccessPoint> overlapping = _itsAccessPointStore.GetOverlappingNetworkDataListForChannel(channel.ItsChannelNumber);
            // Example: on-channel readings of -60 and -72 give ItsMaxDbm -60. The float? cast
            // makes Max return null on an empty list instead of throwing.
            return new NetworkChannel(channel.ItsChannelNumber, channel.ItsCenterFreqMhz, channel.ItsMinFreqMhz, channel.ItsMaxFreqMhz)
            {
                ItsOnChannelNetworks = onChannel,
                ItsOverlappingNetworks = overlapping,
                // Null (no reading) where the channel has no such network.
                ItsMaxDbm = onChannel.Max(ap => (float?)ap.ItsRssiData.ItsLastReadRssi),
                ItsMaxOverlappingDbm = overlapping.Max(ap => (float?)ap.ItsRssiData.ItsLastReadRssi)
            };
        }
    }
}
