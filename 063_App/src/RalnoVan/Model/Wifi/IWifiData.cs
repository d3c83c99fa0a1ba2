using System;
using MacAddress = RalnoVan.WiFi.Models.MacAddress;

namespace RalnoVan.Model.Wifi
{
	/// <summary>
	/// One BSSID's answer to a scan (WifiData), under the names the classic scanner's generation
	/// reads it by and those the oldest one (063's incoming collection, 026's views) reads it by.
	/// </summary>
	public interface IWifiData
	{
		MacAddress ItsMacAddress { get; }
		string ItsSsid { get; }
		uint ItsChannel { get; }
		int ItsRssi { get; }
		uint ItsSignalQuality { get; }
		DateTime ItsTimestamp { get; }
		string ItsPrivacyString { get; }
		string ItsMode { get; }
		string ItsSupportedRates { get; }

		MacAddress MyMacAddress { get; }
		string MySsid { get; }
		int MyRssi { get; }
		uint MySignalQuality { get; }
		DateTime MyTimestamp { get; }
	}
}
