using System;

namespace RalnoVan.WiFi.Core.Enums
{
	/// <summary>
	/// Wi-Fi bands as bits, so a set of bands is one value. Holds only the names the sweep data
	/// model (076 WsxDataModel) uses; the Wi-Fi parts' other names are for this part's owner to add.
	/// </summary>
	[Flags]
	public enum ChannelBand
	{
		Default = 0,
		Band2_4GHZ = 1,
		Band5_0GHZ = 2,
		Band6_0GHZ = 4,
		Band_Any = Band2_4GHZ | Band5_0GHZ | Band6_0GHZ
	}
}
