using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// The selection the channel tables set and the channel summary reads.
    /// </summary>
    public partial class ChannelDataProvider
    {
        [ImportingConstructor]
        public ChannelDataProvider(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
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
