using System.Collections.Concurrent;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Networking.Interfaces
{
	/// <summary>
	/// The clients of the local IP network (this computer's subnet), keyed by their IP address.
	/// </summary>
	public interface INetworkCollections
	{
		ConcurrentDictionary<string, IClientDetails> ItsNetworkClientCollection { get; }

		/// <summary>
		/// This computer's default gateway; its first three octets are the subnet the collection keeps to.
		/// </summary>
		string ItsGatewayIPAddress { get; }

		bool IsInDefaultSubnet(string ipAddress);

		/// <summary>
		/// The client at the address, added (through its MAC address) when it is new; null outside the subnet, for the
		/// gateway and for the broadcast address.
		/// </summary>
		IClientDetails GetNetworkClient(string ipAddress, IMacAddress macAddress = null);
	}
}
