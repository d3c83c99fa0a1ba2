using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Helpers
{
	/// <summary>
	/// The one member of AccessPointExtensions the Office members tables call, on the built model
	/// (AccessPointExtensions.cs itself is written against an older access point with
	/// PhyTypeSettings/RawSsid/Mac members and stays out of the build).
	/// </summary>
	public static partial class AccessPointExtensions
	{
		/// <summary>
		/// The primary channel the phy reports; 0 when the access point has no phy settings,
		/// which the drill-down helper treats as no channel.
		/// </summary>
		public static uint DeterminePrimaryChannel(this IAccessPoint accessPoint)
		{
			return accessPoint.ItsPhyTypeSettings == null ? 0 : accessPoint.ItsPhyTypeSettings.ItsPrimaryChannel;
		}
	}
}
