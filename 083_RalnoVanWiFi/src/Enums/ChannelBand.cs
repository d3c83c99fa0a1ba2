namespace RalnoVan.WiFi.Enums
{
	// NOTE: UNII stands for Unlicensed National Information Infrastructure
	// see http://en.wikipedia.org/wiki/UNII for more info
	public enum ChannelBand
	{
		/// <summary>
		/// Member order sets the underlying values, so insert new bands only at the end.
		/// </summary>
		TwoGhz,
		FiveGhz,
		Both,
		FiveGhzUnii1,
		FiveGhzUnii2,
		FiveGhzUnii3,
		FiveGhzIsm,
		NineHundredMhzIsm,
		Unknown,
		SixGhz,
		All,
		Zigbee,
		BluetoothClassic,
		BluetoothLe,
		TwoPointFourG = TwoGhz, FiveGHz = FiveGhz, Undefined = Unknown,
		TwoGhzChannels = TwoGhz, TwoPointFourGhz = TwoGhz, GHz2_4 = TwoGhz, TWO_DOT_FOUR = TwoGhz,
		FiveGhzChannels = FiveGhz, DualBand = Both, ALL = All,
		TWO_POINT_4_GHZ = TwoGhz, Band2_4GHz = TwoGhz, ChannelBand_2_4Ghz = TwoGhz, ChannelBand_5Ghz = FiveGhz, FIVE_GHZ = FiveGhz,
		// HarmonyStateHelper's name (its FrequencyBand).
		Band6GHz = SixGhz,
	}
}
