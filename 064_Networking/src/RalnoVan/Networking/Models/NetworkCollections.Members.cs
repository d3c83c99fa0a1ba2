using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Networking.Models
{
	public partial class NetworkCollections
	{
		[ImportingConstructor]
		public NetworkCollections(IEventAggregator eventAggregator, IWiFiCollectionsService wifiCollectionsService)
		{
			_eventAggregator = eventAggregator;
			_wifiCollectionsService = wifiCollectionsService;
			_networkMacAddressClientCollection = new ConcurrentDictionary<ulong, IClientDetails>();
			_networkClientCollection = new ConcurrentDictionary<string, IClientDetails>();
			InitNetworkVariables();
		}

		/// <summary>
		/// Takes this computer's default gateway (the first IPv4 gateway of an interface that is up) and with it the
		/// subnet the collection keeps to; without one, no address is in the subnet.
		/// </summary>
		private void UpdateNetworkCollections()
		{
			var gateway = NetworkInterface.GetAllNetworkInterfaces()
				.Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up)
				.SelectMany(networkInterface => networkInterface.GetIPProperties().GatewayAddresses)
				.Select(gatewayAddress => gatewayAddress.Address)
				.FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork && !address.Equals(System.Net.IPAddress.Any));
			if (gateway != null)
			{
				ItsGatewayIPAddress = gateway.ToString();
			}
			RefreshNetworkCollection();
		}
	}
}
