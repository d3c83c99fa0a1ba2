namespace RalnoVan.WiFi.Enums
{
	public enum WlanPhyType
	{
		Unknown = 0,
		Fhss = 1,
		Dsss = 2,
		Ofdm = 3,
		Hrdsss = 4,
		Erp = 5,
		Ht = 6,
		Vht = 7,
		Dot11N = Ht,
		/// <summary>
		/// Sits far outside the other values so it cannot collide with them.
		/// </summary>
		None = 100000
	}
}
