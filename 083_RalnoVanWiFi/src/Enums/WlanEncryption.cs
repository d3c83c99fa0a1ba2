namespace RalnoVan.WiFi.Enums
{
	public enum WlanEncryption
	{
		/// <summary>
		/// Zero means the cipher was not recognized.
		/// </summary>
		Unknown = 0,
		Open = 1,
		WEP = 2,
		TKIP = 3,
		CCMP = 4,
	}
}
