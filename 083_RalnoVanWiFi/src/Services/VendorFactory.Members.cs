namespace RalnoVan.WiFi.Services
{
	public partial class VendorFactory
	{
		// The security texts SecurityConverters.ToSecurityString shows.
		public const string WPA2Personal = "WPA2-Personal";
		public const string WPAWPA2Enterprise = "WPA/WPA2-Enterprise";
		public const string WPAWPA2Personal = "WPA/WPA2-Personal";
		public const string Open = "Open";
	}
}
