using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// The selection the channel tables set and the channel summary reads.
    /// </summary>
    public partial class ChannelDataProvider
    {
        public void SetSelectedChannel(NetworkChannel networkChannel)
        {
            ItsSelectedNetworkChannel = networkChannel;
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
