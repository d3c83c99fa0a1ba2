using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace RalnoVan.Inssider.Windows.Models
{
    /// <summary>
    /// This computer's side of the local network, read from its network interfaces (nothing is sent).
    /// </summary>
    public class LocalNetworkInfo
    {
        /// <summary>
        /// The IPv4 address of the first interface that is up and has a gateway; null without one.
        /// </summary>
        public string LocalIP
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up)
                    .Select(networkInterface => networkInterface.GetIPProperties())
                    .Where(properties => properties.GatewayAddresses.Any(gateway => gateway.Address.AddressFamily == AddressFamily.InterNetwork))
                    .SelectMany(properties => properties.UnicastAddresses)
                    .Select(unicast => unicast.Address)
                    .FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork)?.ToString();
            }
        }
    }
}
