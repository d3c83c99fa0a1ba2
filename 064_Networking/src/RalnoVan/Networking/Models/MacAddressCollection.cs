using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Networking.Models
{
	/// <summary>
	/// Reserved hardware addresses of the IP network.
	/// </summary>
	public static class MacAddressCollection
	{
		/// <summary>
		/// The broadcast address, ff:ff:ff:ff:ff:ff.
		/// </summary>
		public static IMacAddress Broadcast()
		{
			return new MacAddress(MacAddress.BroadcastPrefix);
		}
	}
}
