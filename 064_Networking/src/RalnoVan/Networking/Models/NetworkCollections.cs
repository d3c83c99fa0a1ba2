using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using RalnoVan.Networking.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Networking.Models
{
	[Export(typeof(INetworkCollections))]
	public partial class NetworkCollections : INetworkCollections, IPartImportsSatisfiedNotification
	{
		private readonly IEventAggregator _eventAggregator;
		private readonly IWiFiCollectionsService _wifiCollectionsService;

		[Import]
		private IUnilyticsLogger _unilyticsLogger;

		// Concurrent DictionarIEs for storing clients by MAC & IP Address
		private ConcurrentDictionary<ulong, IClientDetails>
			_networkMacAddressClientCollection;
		private ConcurrentDictionary<string, IClientDetails>
			_networkClientCollection;

		// store default gateway for this computer
		private string _networkGatewayIpAddress;

		// store an optional default IP subnet to limit net traffic to
		// due to performance concerns on Windows stations connected to an enterprise
		// network
		private  string _defaultSubnet;

		// store broadcast address
		private IMacAddress _broadcastKey;

		public ConcurrentDictionary<string, IClientDetails> ItsNetworkClientCollection
		{
			get { return _networkClientCollection; }
		}

		/// <summary>
		/// The setter ignores a repeated value and rebuilds the subnet prefix only when the gateway
		/// changes.
		/// </summary>
		public string ItsGatewayIPAddress
		{
			get { return _networkGatewayIpAddress; }
			private set
			{
				if (value == _networkGatewayIpAddress) return;

				_networkGatewayIpAddress = value;
				var lastIndex = _networkGatewayIpAddress.LastIndexOf('.');
				_defaultSubnet = _networkGatewayIpAddress.Substring(0, lastIndex + 1);
			}
		}

		private void InitNetworkVariables()
		{
			_broadcastKey = MacAddressCollection.Broadcast();
		}

		private void RefreshNetworkCollection()
		{

		}

		public bool IsInDefaultSubnet(string ipAddress)
		{
			// Until a gateway has been set there is no prefix, and every address counts as outside
			// the subnet.
			if(String.IsNullOrEmpty(_defaultSubnet))
			{
				return false;
			}

			if(String.IsNullOrEmpty(ipAddress))
			{
				return false;
			}
			
			return ipAddress.StartsWith(_defaultSubnet);
		}

		public IClientDetails GetNetworkClient(string ipAddress, IMacAddress macAddress = null)
		{
			// check subnet
			if (!IsInDefaultSubnet(ipAddress))
			{
				return null;
			}

			// skip the gateway and the broadcast address
			if (ipAddress == _networkGatewayIpAddress || (macAddress != null && macAddress.ItsUlongValue == _broadcastKey.ItsUlongValue))
			{
				return null;
			}

			// check by IP address
			if (ItsNetworkClientCollection.ContainsKey(ipAddress))
			{
				return ItsNetworkClientCollection[ipAddress];
			}

			// An IP address that is not stored yet can be added only through a MAC address,
			// because the wireless client lookup is keyed by MAC.
			if (macAddress == null)
			{
				return null;
			}

			var client = _wifiCollectionsService.GetClient(macAddress, true);

			// The IP address and network info are set only the first time, so a client keeps its
			// first IP address even if it is later seen at another one.
			if (client.ItsIpNetworkInfo == null)
			{
				// make sure IP is set
				client.ItsIpAddress = ipAddress;

				// set more information once IP is set
				client.ItsIpNetworkInfo = new IpNetworkInfo();
			}

			// no device in collection?
			if (!_networkClientCollection.ContainsKey(ipAddress))
			{
				// add device to new client collection
				_networkClientCollection.TryAdd(ipAddress, client);
			}

			return client;
		}

		public void OnImportsSatisfied()
		{
			UpdateNetworkCollections();
		}
		#region Creature Comfort

		private async Task UpdateNetworkClientAsync(string ipAddress, IMacAddress macAddress)
		{
			// check subnet
			if (!IsInDefaultSubnet(ipAddress))
			{
				return;
			}

			// skip the gateway and the broadcast address
			if (ipAddress == _networkGatewayIpAddress || (macAddress != null && macAddress.ItsUlongValue == _broadcastKey.ItsUlongValue))
			{
				return;
			}

			var client = _wifiCollectionsService.GetClient(macAddress, true);

			if (client.ItsIpNetworkInfo == null)
			{
				// make sure IP is set
				client.ItsIpAddress = ipAddress;

				// set more information once IP is set
				client.ItsIpNetworkInfo = new IpNetworkInfo();
			}

			// no device in collection?
			if (!_networkClientCollection.ContainsKey(ipAddress))
			{
				// add device to new client collection
				_networkClientCollection.TryAdd(ipAddress, client);
			}

			// attempt to map host name if one is not already set
			if (string.IsNullOrEmpty(client.ItsBroadcastName))
			{
				try
				{
					var hostEntry = await System.Net.Dns.GetHostEntryAsync(ipAddress);
					client.ItsBroadcastName = (hostEntry != null) ? hostEntry.HostName : null;
				}
				catch (SocketException)
				{
					// Thrown if no host information found
				}
			}
		}

		bool IsIPv4(IPAddress address)
		{
			if (address.AddressFamily == AddressFamily.InterNetwork)
			{
				return IsInDefaultSubnet(address.ToString());
			}
			return false;
		}
		#endregion
	}
}
