using System;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Wifi
{
	public sealed partial class WifiData
	{
		// The oldest generation's names for the same values.
		public MacAddress MyMacAddress { get { return ItsMacAddress; } }
		public string MySsid { get { return ItsSsid; } }
		public int MyRssi { get { return ItsRssi; } }
		public uint MySignalQuality { get { return ItsSignalQuality; } }
		public DateTime MyTimestamp { get { return ItsTimestamp; } set { ItsTimestamp = value; } }
	}
}
