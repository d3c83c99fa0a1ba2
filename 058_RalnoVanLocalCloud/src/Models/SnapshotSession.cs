using RalnoVan.Infrastructure.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RalnoVan.Local.Cloud.Models
{
    /// <summary>
    /// Class that contains information on a given site
    /// and the current state of its monitored rooms.
    /// </summary>
    public class SnapshotSession
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="teamId">ID For the team this snapshot is being saved as.</param>
        [JsonConstructor]
        public SnapshotSession(uint? teamId = null)
        {
            ItsTeamId = teamId;
            // Milliseconds are divided by 1000 with integer division, which truncates to whole
            // seconds. For example, 1700000000999 ms becomes 1700000000 s.
            ItsTimestamp = DateTime.UtcNow.MillisecondsSinceEpoch() / 1000L;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="original">The object to be copied.</param>
        public SnapshotSession(SnapshotSession original)
        {
            // This is a shallow, partial copy. The room snapshots, topology, added rooms, clients,
            // seen BSSIDs and user activities are not copied, and ItsLocalNetworkDetails is shared
            // by reference.
            ItsTimestamp = original.ItsTimestamp;
            ItsTeamId = original.ItsTeamId;
            ItsSiteVisitId = original.ItsSiteVisitId;
            ItsAppVersion = original.ItsAppVersion;
            ItsSiteId = original.ItsSiteId;
            ItsSiteName = original.ItsSiteName;
            ItsLocalNetworkDetails = original.ItsLocalNetworkDetails;
        }

        /// <summary>
        /// Creates a snapshot session instance from a JSON string.
        /// </summary>
        /// <param name="json">The JSON contents of a snapshot session instance.</param>
        /// <returns>A new SnapshotSession instance with the given contents.</returns>
        public static SnapshotSession FromJson(string json) => JsonConvert.DeserializeObject<SnapshotSession>(json, SnapshotSessionConverter.Settings);

        /// <summary>
        /// The version of this software being used when gathering this data.
        /// </summary>
        [JsonProperty("app_version", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsAppVersion { get; set; }

        /// <summary>
        /// The pseudo-GUID identifier for a team being used to gather this data.
        /// </summary>
        [JsonProperty("team_id", NullValueHandling = NullValueHandling.Ignore)]
        public uint? ItsTeamId { get; set; }

        /// <summary>
        /// The unique identifier for the site being surveyed.
        /// </summary>
        [JsonProperty("site_id", Required = Required.Always)]
        public long ItsSiteId { get; set; }

        /// <summary>
        /// The unique identifier for this given site visit; this is data collected from a single site
        /// during a single monitored session.
        /// </summary>
        [JsonProperty("site_visit_id", NullValueHandling = NullValueHandling.Ignore)]
        public long? ItsSiteVisitId { get; set; }

        /// <summary>
        /// The name of the site being surveyed.
        /// </summary>
        [JsonProperty("site_name", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsSiteName { get; set; }

        /// <summary>
        /// The timestamp (in seconds since epoch) of this given snapshot.
        /// </summary>
        [JsonProperty("timestamp", Required = Required.Always)]
        public long ItsTimestamp { get; set; }

        /// <summary>
        /// A listing of all of the snapshots for each room from the last time we ran.
        /// </summary>
        [JsonProperty("room_snapshots")]
        public List<RoomSnapshot> ItsRoomSnapshots { get; set; }

        /// <summary>
        /// A listing of all of the access points deployed at the site being surveyed.
        /// </summary>
        [JsonProperty("network_topology_access_points")]
        public List<NetworkTopologyAccessPoint> ItsNetworkTopologyAccessPoints { get; set; }

        /// <summary>
        /// A listing of any rooms that have been added to this site without being saved 
        /// either on the client or on the back-end servers.
        /// </summary>
        [JsonProperty("added_rooms")]
        public List<Room> ItsAddedRooms { get; set; }

        /// <summary>
        /// A listing of any clients that have been seen at this site and their associated locally known data.
        /// </summary>
        [JsonProperty("client_infos")]
        public List<ClientCloudMetaData> ItsClientMetaData { get; set; }

        /// <summary>
        /// A dictionary denoting the ESSIDs we've seen at this site with their associated MAC addresses.
        /// </summary>
        [JsonProperty("bssids_seen")]
        public Dictionary<ulong, string> ItsBssidsSeen { get; set; }

        /// <summary>
        /// Network activities started by the user while surveying this site.
        /// </summary>
        [JsonProperty("user_network_activities", NullValueHandling = NullValueHandling.Ignore)]
        public UserNetworkActivities ItsUserNetworkActivities { get; set; }

        /// <summary>
        /// The network details during the time that the site was being scanned.
        /// </summary>
        [JsonProperty("local_network_details", NullValueHandling = NullValueHandling.Ignore)]
        public LocalNetworkDetails ItsLocalNetworkDetails { get; set; }
    }
}
