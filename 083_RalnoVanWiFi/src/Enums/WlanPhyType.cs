namespace RalnoVan.WiFi.Enums
{
	public enum WlanPhyType
	{
		// The other names are those the Mac illustrators and the Windows converters use. Names
		// stand in order of value: Enum.ToString (which AccessPoint.ItsPhyTypes prints) then keeps
		// them in this order and binary-searches them, landing on the second name of the values
		// 2, 4, 5, 6 and 7; so there the primary name stands second, after one of its aliases.
		Unknown = 0,
		Fhss = 1, FHSS = Fhss,
		DSS = Dsss, Dsss = 2, DSSS = Dsss,
		Ofdm = 3, OFDM = Ofdm,
		HRDSSS = Hrdsss, Hrdsss = 4,
		ERP = Erp, Erp = 5, OFDM24 = Erp,
		Dot11N = Ht, Ht = 6,
		VHT = Vht, Vht = 7, Ac = Vht,
		/// <summary>
		/// Sits far outside the other values so it cannot collide with them.
		/// </summary>
		None = 100000
	}
}
