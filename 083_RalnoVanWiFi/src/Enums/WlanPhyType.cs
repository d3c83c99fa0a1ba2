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
		// Names the Mac illustrators and the Windows converters use.
		DSS = Dsss, DSSS = Dsss, FHSS = Fhss, HRDSSS = Hrdsss, ERP = Erp, OFDM24 = Erp,
		OFDM = Ofdm, VHT = Vht, Ac = Vht,
		/// <summary>
		/// Sits far outside the other values so it cannot collide with them.
		/// </summary>
		None = 100000
	}
}
