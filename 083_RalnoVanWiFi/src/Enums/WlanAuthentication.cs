namespace RalnoVan.WiFi.Enums
{
	public enum WlanAuthentication
	{
		/// <summary>
		/// Zero means the authentication type was not recognized.
		/// </summary>
		Unknown = 0,
		Open = 1,
		SharedKey = 2,
		WPA = 3,
		WPA_PSK = 4,
		WPA2 = 5,
		WPA2_PSK = 6,
		WEP = 7,
		WPA2Personal = WPA2_PSK
	}
}
