using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Networking.Models
{
	/// <summary>
	/// What is known of a client on the IP network: whether its address is dynamic, and the services it announces
	/// (service type -> property -> value).
	/// </summary>
	public class IpNetworkInfo : IIpNetworkInfo
	{
		public bool ItsHasDynamicAddressFlag { get; set; }

		public Dictionary<string, Dictionary<string, string>> ItsServices { get; set; } = new Dictionary<string, Dictionary<string, string>>();
	}
}
