using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Exported under both the interface and the concrete type, so both kinds of import can resolve
    /// it.
    /// </summary>
    [Export(typeof(IChannelDataProvider))]
    [Export(typeof(ChannelDataProvider))]
    public partial class ChannelDataProvider : IDisposable, IChannelDataProvider
    {
        private readonly IAccessPointStore _itsAccessPointStore;
        private readonly IChannelBandProvider _itsChannelBandProvider;
        private SubscriptionToken _itsSubscriptionToken;
        private readonly IEventAggregator _eventAggregator;
        private IList<NetworkChannel> _itsNetworkChannels;
        /// <summary>
        /// Lock object guarding channel switching; it is not readonly, so replacing it would split
        /// callers across two locks.
        /// </summary>
        private object _itsSwitchingLock;
        private NetworkChannel _itsSelectedNetworkChannel;

        public NetworkChannel ItsSelectedNetworkChannel
        {
            get
            {
                return _itsSelectedNetworkChannel;
            }
            // Only this class sets the selected channel, and setting it raises no change notice.
            private set
            {
                _itsSelectedNetworkChannel = value;
            }
        }
    }
}
