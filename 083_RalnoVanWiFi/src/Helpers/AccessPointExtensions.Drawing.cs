using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Helpers
{
	/// <summary>
	/// The members of AccessPointExtensions the network drawers, the networks legend and RadioGroupExtensions call, on the
	/// built model: centre and width come from the phy settings through ChannelConverter.
	/// </summary>
	public static partial class AccessPointExtensions
	{
		/// <summary>
		/// The channel's centre in MHz (the midpoint of a bonded pair).
		/// </summary>
		public static float CenterFrequency(this IAccessPoint accessPoint) =>
			ChannelConverter.ChannelToCenterFrequencyMhz(accessPoint.ItsPhyTypeSettings);

		/// <summary>
		/// The channel's width in MHz; null when the access point has no phy settings.
		/// </summary>
		public static float? ChannelWidth(this IAccessPoint accessPoint) =>
			accessPoint.ItsPhyTypeSettings == null ? (float?)null : ChannelConverter.ChannelToChannelWidthMhz(accessPoint.ItsPhyTypeSettings);

		/// <summary>
		/// The alias the user gave, else the SSID (an empty alias counts as unset).
		/// </summary>
		public static string GetAlias(this IAccessPoint accessPoint) =>
			!string.IsNullOrEmpty(accessPoint.ItsAlias) ? accessPoint.ItsAlias : accessPoint.ItsSsid;

		/// <summary>
		/// The DSSS family (802.11 and b) and Erp (g) are drawn as b-style arcs.
		/// </summary>
		public static bool IsTypeB(this IAccessPoint accessPoint)
		{
			var phyType = accessPoint.ItsPhyTypeSettings?.ItsPhyType ?? WlanPhyType.Unknown;
			return phyType == WlanPhyType.Dsss || phyType == WlanPhyType.Hrdsss || phyType == WlanPhyType.Erp;
		}
	}
}
