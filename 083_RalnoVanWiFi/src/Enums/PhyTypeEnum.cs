namespace RalnoVan.WiFi.Enums
{
	// flags enum designed to be bitwise or'd together with other such PhyTypeEnums to represent
	// any combination of supported phy types
	public enum PhyTypeEnum
	{
		/// <summary>
		/// Values are powers of two, so combinations can be OR'd. No Flags attribute is applied, so
		/// ToString on a combination prints a number.
		/// </summary>
		A = 1,
		B = 2,
		G = 4,
		N = 8,
		Ac = 16,
		Unknown = 32,
		// The names the access point extensions and the data rate calculator use: ERP (g), and
		// the 802.11ax and 802.11be phys.
		Erp = G,
		Ax = 64,
		Be = 128
	}
}
