/*
 * One raw scan reading of a network: BSSID, frequency, RSSI, SSID, security, information element
 * bytes, timestamp and connected flag; the reading is cloneable, and only its network type is
 * settable.
 */
using System;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IRawNetworkData : ICloneable
	{
		IMacAddress ItsBssid { get; }
		Int32 ItsFrequency { get; }
		Byte[] ItsInformationElements { get; }
		PhyTypeSettings ItsPhyTypeSettings { get; }
		NetworkType ItsNetworkType { get; set; }
		Int32 ItsRssi { get; }
		String ItsSecurityString { get; }
		String ItsSsid { get; }
		DateTime ItsTimestamp { get; }
		Boolean ItsConnectedFlag { get; }
	}
}
