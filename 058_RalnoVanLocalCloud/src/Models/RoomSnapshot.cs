/*
 * Defines the room snapshot payload and its nested channel, radio, BSSID and neighbor records,
 * which Newtonsoft.Json reads and writes under the snake_case names in the JsonProperty
 * attributes. Members marked JsonIgnore, such as the sent flag, visit id and display names, are
 * never written to or read from JSON. A RoomSnapshot holds lists of RadioSnapshot, and each
 * RadioSnapshot holds lists of BssidSnapshot.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Helpers;
using Newtonsoft.Json;

namespace RalnoVan.Local.Cloud.Models
{
	public class RoomSnapshot
	{
		[JsonProperty("room_id")]
		public long ItsRoomId { get; set; }
		/// <summary>
		/// Required.Always makes deserialization throw if the JSON has no timestamp.
		/// </summary>
		[JsonProperty("timestamp", Required = Required.Always)]
		public long ItsTimestamp { get; set; }
		[JsonProperty("room_name", NullValueHandling = NullValueHandling.Ignore)]
		public string ItsRoomName { get; set; }
		[JsonProperty("speed_test", NullValueHandling = NullValueHandling.Ignore)]
		public SpeedTestResults ItsSpeedTestResults { get; set; }
		/// <summary>
		/// These lists have no NullValueHandling setting, so a null list is written as a JSON null
		/// instead of being left out.
		/// </summary>
		[JsonProperty("channel_wifi_utilizations")]
		public List<ChannelUtilizationSnapshot> ItsChannelWiFiUtilizations { get; set; }
		[JsonProperty("radio_snapshots")]
		public List<RadioSnapshot> ItsRadioSnapshots { get; set; }
		[JsonProperty("neighbor_snapshots")]
		public List<NeighborSnapshot> ItsNeighborSnapshots { get; set; }
		[JsonProperty("pinged_domains", NullValueHandling = NullValueHandling.Ignore)]
		public List<PingResult> ItsPingedDomains { get; set; }
		[JsonProperty("local_gateway_test", NullValueHandling = NullValueHandling.Ignore)]
		public PingResult ItsLocalGatewayTest { get; set; }
        
		/// <summary>
		/// Kept out of the JSON, so the value is lost when a snapshot is reloaded from JSON.
		/// </summary>
		[JsonIgnore]
		public bool ItsHasBeenSentFlag { get; set; }

		[JsonIgnore]
		public long ItsRoomVisitId { get; set; }
		[JsonIgnore]
		public int? ItsMaxNetworkRssi { get; set; }

        /// <summary>
        /// Newtonsoft calls this parameterless constructor first and then overwrites the timestamp
        /// with the value from the JSON.
        /// </summary>
        public RoomSnapshot()
        {
            // Integer division truncates milliseconds to whole seconds; for example, 12,345 ms
            // becomes 12.
            ItsTimestamp = DateTime.UtcNow.MillisecondsSinceEpoch() / 1000L;
        }
	}

	public class ChannelUtilizationSnapshot
	{
		[JsonProperty("channel")]
		public uint ItsChannel { get; set; }
		[JsonProperty("utilization")]
		public double ItsUtilization { get; set; }
	}

	public class RadioSnapshot
	{
		[JsonProperty("channel")]
		public uint ItsChannel { get; set; }
		[JsonProperty("rssi")]
		public int ItsRssi { get; set; }
		[JsonProperty("bssid_snapshots")]
		public List<BssidSnapshot> ItsBssidSnapshots { get; set; }
	}

	public class BssidSnapshot
	{
		[JsonProperty("mac_address")]
		public ulong ItsMacAddressUlongValue { get; set; }
		/// <summary>
		/// Nullable, so a missing reading is written as null, unlike the non-nullable int RSSI on
		/// RadioSnapshot.
		/// </summary>
		[JsonProperty("rssi")]
		public int? ItsRssi { get; set; }
		[JsonProperty("client_count")]
		public int? ItsClientCount { get; set; }
		[JsonProperty("connected_data_rate", NullValueHandling = NullValueHandling.Ignore)]
		public double? ItsConnectedDataRate { get; set; }
		[JsonIgnore]
		public string ItsName { get; set; }
		[JsonIgnore]
		public string ItsDisplaySsid { get; set; }
        
        /// <summary>
        /// Reads nested members of the access point without null checks, so a null argument or a
        /// null nested object throws. The SSID fills both ItsName and ItsDisplaySsid.
        /// </summary>
        public BssidSnapshot(WiFi.Interfaces.IAccessPoint bssid)
        {
            ItsMacAddressUlongValue = bssid.ItsBssid.ItsUlongValue;
            ItsClientCount = bssid.ItsPhyTypeSettings.ItsClientCount;
            ItsRssi = bssid.ItsRssiData.ItsLastReadRssi;
            ItsName = bssid.ItsSsid;
            ItsDisplaySsid = bssid.ItsSsid;
        }

        public BssidSnapshot()
        {
        }
	}

	public class NeighborSnapshot
	{
		[JsonProperty("mac_address")]
		public ulong ItsMacAddressUlongValue { get; set; }
		[JsonProperty("rssi")]
		public int ItsRssi { get; set; }
		[JsonProperty("channel")]
		public uint ItsChannel { get; set; }
		[JsonProperty("channel_width")]
		public string ItsChannelWidth { get; set; }
		[JsonProperty("secondary_channel")]
		public uint? ItsSecondaryChannel { get; set; }
	}
}
