using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Helpers
{
	/// <summary>
	/// The older access point names AccessPointExtensions reads, on the built model: its phy
	/// settings, its alias, its SSID and its BSSID.
	/// </summary>
	public static partial class AccessPointExtensions
	{
		extension(IAccessPoint accessPoint)
		{
			public PhyTypeSettings PhyTypeSettings => accessPoint.ItsPhyTypeSettings;

			public string CurrentAlias => accessPoint.ItsAlias;

			public string RawSsid => accessPoint.ItsSsid;

			public IMacAddress Mac => accessPoint.ItsBssid;
		}

		/// <summary>
		/// The address as colon-separated hex octets, e.g. "00:1A:2B:3C:4D:5E".
		/// </summary>
		public static string FormatMac(this IMacAddress macAddress) => macAddress.ToString();
	}
}
