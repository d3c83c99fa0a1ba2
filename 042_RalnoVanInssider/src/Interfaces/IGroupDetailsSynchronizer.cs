/*
 * Contract to open a details view for either a channel or a network data group, and to close it.
 */
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IGroupDetailsSynchronizer
    {
        void Close();

        void Open(NetworkChannel networkChannel);

        void Open(INetworkDataGroup networkDataGroup);
    }
}
