namespace RalnoVan.Inssider.Office.Interfaces
{
    using RalnoVan.Inssider.Models;

    /// <summary>
    /// Holds the network channel the channel tables have selected.
    /// </summary>
    public interface IChannelDataProvider
    {
        NetworkChannel ItsSelectedNetworkChannel { get; }

        void SetSelectedChannel(NetworkChannel networkChannel);
    }
}
