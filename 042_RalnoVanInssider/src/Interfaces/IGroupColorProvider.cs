/*
 * Contract that gives a color for a network data group and for an access point within a group, and
 * a true-or-false fill flag per access point.
 */
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IGroupColorProvider
    {
        Color GetColorBrush(INetworkDataGroup networkDataGroup);
        Color GetAccessPointColor(IAccessPoint ap, INetworkDataGroup networkDataGroup);
        bool GetAccessPointFillBool(IAccessPoint ap);
    }
}
