/*
 * Contract for one observed access point radio. It covers identity (BSSID, SSID, channel and
 * frequency), capability, rate and security data, display and harmony state, and an RSSI history.
 * An implementation updates that history from raw scan readings, trims it by time and queries it
 * by time.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IAccessPoint
	{
		HarmonyState ItsHarmonyState { get; set; }
		String ItsAlias { get; set; }
		Double ItsApScore { get; set; }
		IMacAddress ItsBssid { get; }
		UInt32 ItsChannelNumber { get; }
		/// <summary>
		/// ItsChannelNumber under the channel string converter's name.
		/// </summary>
		UInt32 BeaconChannel { get; }
		ChannelWidthSupport ItsChannelWidth { get; set; }
		Double ItsChannelSortScore { get; }
		AccessPointDisplayStateEnum ItsDisplayStateEnum { get; set; }
		String ItsExtendedBssid { get; }
		Int32 ItsFrequency { get; }
		DateTime ItsLastReadTime { get; set; }
		Double ItsMaxDataRate { get; }
		Double ItsMinDataRate { get; set; }
		List<Int32> ItsMcsIndex { get; }
		NetworkType ItsNetworkType { get; }
		String ItsNetworkTypeString { get; }
		String ItsOctetAppendedSsid { get; }
		PhyTypeSettings ItsPhyTypeSettings { get; }
		List<String> ItsPhyTypes { get; }
		String ItsPhyTypesString { get; }
		/// <summary>
		/// Nullable, unlike ItsChannelNumber, so callers must handle a missing secondary channel.
		/// </summary>
		UInt32? ItsSecondaryChannel { get; set; }
		String ItsSecurityString { get; set; }
		Boolean Equals(Object obj);

		Boolean IsSameRadio(IAccessPoint other);
		/// <summary>
		/// Matches against a raw scan reading, while IsSameRadio compares with another access
		/// point.
		/// </summary>
		Boolean IsSameAs(IRawNetworkData rawData);
		List<String> GetPhyTypeString();
		void UpdateHistoricalData(IRawNetworkData data);
		void TrimHistoricalDataOlderThan(DateTime t);
		/// <summary>
		/// Returns RSSI samples as timestamp-value pairs from the threshold on;
		/// TrimHistoricalDataOlderThan takes the same kind of cutoff to drop older history.
		/// </summary>
		List<KeyValuePair<DateTime, Int32>> GetRssiHistorySinceTimeThreshold(DateTime timeThreshold);
		String GetLastThreeMacAddressOctects();
		void AppendMacAddressToSsid();
		void RemoveMacAddressFromSsid();
		[Obsolete("Not used anymore")]
		Boolean ItsSelectedFlag { get; set; }
		String ItsSsid { get; }
		String ItsVendorName { get; }
		Boolean ItsOptimizingFlag { get; set; }
		Boolean ItsConnectedFlag { get; set; }
		RssiData ItsRssiData { get; }
		Byte[] ItsInformationElements { get; }
		void EnableWalkingAverageTimeline(DateTime startTime, DateTime endTime);
		void DisableWalkingAverageTimeline();
	}
}
