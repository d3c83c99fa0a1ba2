using System.Runtime.CompilerServices;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Networking.Models
{
	/// <summary>
	/// The names the network collections read a client by, over the members the Wi-Fi model holds: its IP address
	/// (DeviceIpAddress), the name it broadcasts (Ssid) and, kept beside each client, what is known of it on the IP
	/// network.
	/// </summary>
	public static class ClientNetworkNames
	{
		private static readonly ConditionalWeakTable<IClientDetails, IIpNetworkInfo[]> NetworkInfos = new ConditionalWeakTable<IClientDetails, IIpNetworkInfo[]>();

		extension(IClientDetails client)
		{
			public string ItsIpAddress
			{
				get => client.DeviceIpAddress;
				set => client.DeviceIpAddress = value;
			}

			public string ItsBroadcastName
			{
				get => client.Ssid;
				set => client.Ssid = value;
			}

			/// <summary>
			/// Null until it is first set.
			/// </summary>
			public IIpNetworkInfo ItsIpNetworkInfo
			{
				get => NetworkInfos.GetValue(client, c => new IIpNetworkInfo[1])[0];
				set => NetworkInfos.GetValue(client, c => new IIpNetworkInfo[1])[0] = value;
			}
		}
	}
}
