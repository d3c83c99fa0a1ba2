/*
 * Captures a point-in-time record of a room's Wi-Fi scan and keeps every capture in an in-memory
 * list. TakeSnapshot reads the site topology's radio groups once and turns each group into a radio
 * snapshot with one entry per BSSID. Every BSSID reported by the network data provider that is
 * absent from that topology is recorded as a neighbor. The room's data rate is then attached to
 * its connected BSSID, and the snapshot is appended under a lock before the room is flagged as
 * scanned. The list is touched only under itsSyncRoot, and readers get a copy.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Interface;
using RalnoVan.Local.Cloud.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Services
{
    /// <summary>
    /// Imports of either the interface or the concrete type resolve to this class.
    /// </summary>
    [Export(typeof(IRoomSnapshotService))]
    [Export(typeof(RoomSnapshotService))]
    public class RoomSnapshotService : IRoomSnapshotService
    {
        private readonly ISiteTopologyService itsSiteTopologyService;
        private readonly INetworkDataProvider itsNetworkDataProvider;

        private List<RoomSnapshot> itsRoomSnapshots;
        private object itsSyncRoot;

        public List<RoomSnapshot> ItsRoomSnapshots
        {
            get
            {
                lock (itsSyncRoot)
                {
                    // Callers can enumerate this copy without holding the lock, but the
                    // RoomSnapshot objects inside it are shared, not copied.
                    return new List<RoomSnapshot>(itsRoomSnapshots);
                }
            }
        }

        [ImportingConstructor]
        public RoomSnapshotService(ISiteTopologyService siteTopologyService, INetworkDataProvider networkDataProvider)
        {
            itsSiteTopologyService = siteTopologyService;
            itsNetworkDataProvider = networkDataProvider;
            // Must run before any other member, because the getter and TakeSnapshot lock on
            // itsSyncRoot, and locking on a null object throws.
            InitializeService();
        }

        private void InitializeService()
        {
            itsSyncRoot = new object();
            lock(itsSyncRoot)
                itsRoomSnapshots = new List<RoomSnapshot>();
        }

        public RoomSnapshot TakeSnapshot([NotNull] Room room)
        {
            Room currentRoom = room;
            if (currentRoom != null)
            {
                // Radio and neighbor generation both use this one dictionary, so a BSSID counted
                // as a topology radio is exactly one excluded from the neighbors.
                ConcurrentDictionary<string, WiFi.Models.RadioGroup> radios = itsSiteTopologyService.GetRadiosInTopology();
                RoomSnapshot snapshot = new RoomSnapshot()
                {
                    ItsRoomId = currentRoom.ItsId,
                    ItsRoomName = currentRoom.ItsName,
                    ItsLocalGatewayTest = currentRoom.ItsLocalGatewayTest,
                    ItsPingedDomains = currentRoom.ItsPingedDomains,
                    ItsChannelWiFiUtilizations = new List<ChannelUtilizationSnapshot>(),
                    ItsRadioSnapshots = GenerateRadioSnapshots(radios),
                    ItsNeighborSnapshots = GenerateNeighborSnapshots(radios)
            };

                // Both nullable values must be present. The match searches the BSSID snapshots of
                // every radio by MAC value, so a connected BSSID that is outside the topology gets
                // no data rate.
                if (currentRoom.ItsConnectedBssidMacAddressUlongValue != null && currentRoom.ItsConnectedDataRate != null)
                {
                    BssidSnapshot connectedAP = snapshot.ItsRadioSnapshots.SelectMany(rs => rs.ItsBssidSnapshots).FirstOrDefault(bs => bs.ItsMacAddressUlongValue == currentRoom.ItsConnectedBssidMacAddressUlongValue.GetValueOrDefault());
                    if (connectedAP != null)
                    {
                        connectedAP.ItsConnectedDataRate = currentRoom.ItsConnectedDataRate;
                    }
                }

                // Each call appends a new entry, so scanning the same room twice keeps both
                // snapshots.
                lock (itsSyncRoot)
                    itsRoomSnapshots.Add(snapshot);

                currentRoom.ItsHasBeenScannedFlag = true;

                return snapshot;
            }

            // For a null room nothing is stored and no flag changes.
            return null;
        }

        private List<NeighborSnapshot> GenerateNeighborSnapshots(ConcurrentDictionary<string, WiFi.Models.RadioGroup> radios)
        {
            List<NeighborSnapshot> neighborSnapshots = new List<NeighborSnapshot>();
            Dictionary<ulong, IAccessPoint> radiosInTopology = new Dictionary<ulong, IAccessPoint>();
            Dictionary<ulong, IAccessPoint> allAccessPointsInRange = new Dictionary<ulong, IAccessPoint>();

            foreach (INetworkDataGroup networkDataGroup in itsNetworkDataProvider.GetAllRadioGroups())
            {
                foreach (IAccessPoint accessPoint in networkDataGroup.ItsMembers)
                {
                    // Deduplicates by BSSID value: when several groups report the same BSSID, the
                    // first access point seen is kept.
                    if (!allAccessPointsInRange.ContainsKey(accessPoint.ItsBssid.ItsUlongValue))
                        allAccessPointsInRange.Add(accessPoint.ItsBssid.ItsUlongValue, accessPoint);
                }
            }

            foreach (WiFi.Models.RadioGroup rg in radios.Values)
            {
                IEnumerable<IAccessPoint> aps = rg.ItsMembers;
                foreach (IAccessPoint ap in aps)
                {
                    if (!radiosInTopology.ContainsKey(ap.ItsBssid.ItsUlongValue))
                        radiosInTopology.Add(ap.ItsBssid.ItsUlongValue, ap);
                }
            }

            // Neighbors are all BSSIDs in range minus those in the topology; null access points
            // are skipped.
            foreach (KeyValuePair<ulong, IAccessPoint> access in allAccessPointsInRange)
            {
                if (!radiosInTopology.ContainsKey(access.Key))
                {
                    if (access.Value != null)
                    {
                        NeighborSnapshot snapshot = new NeighborSnapshot()
                        {
                            ItsChannel = access.Value.ItsChannelNumber,
                            ItsRssi = access.Value.ItsRssiData.ItsLastReadRssi,
                            ItsMacAddressUlongValue = access.Value.ItsBssid.ItsUlongValue,
                            ItsChannelWidth = access.Value.ItsChannelWidth.ToString()
                        };

                        // When the secondary channel is not valid, it keeps NeighborSnapshot's
                        // default.
                        if(access.Value.ItsPhyTypeSettings.ItsSecondaryChannelValid)
                        {
                            snapshot.ItsSecondaryChannel = access.Value.ItsPhyTypeSettings.ItsSecondaryChannel;
                        }

                        neighborSnapshots.Add(snapshot);
                    }
                }
            }

            return neighborSnapshots;
        }

        private List<RadioSnapshot> GenerateRadioSnapshots(ConcurrentDictionary<string, WiFi.Models.RadioGroup> radios)
        {
            List<RadioSnapshot> radioSnapshots = new List<RadioSnapshot>();

            foreach (WiFi.Models.RadioGroup rg in radios.Values)
            {
                RadioSnapshot radioSnapshot = GenerateRadioSnapshot(rg);
                radioSnapshots.Add(radioSnapshot);
            }

            return radioSnapshots;
        }

        private RadioSnapshot GenerateRadioSnapshot(WiFi.Models.RadioGroup radioGroup)
        {
            RadioSnapshot radioSnapshot = new RadioSnapshot
            {
                ItsChannel = radioGroup.ItsPrimaryChannel,
                ItsRssi = (int)radioGroup.ItsSignal,
                ItsBssidSnapshots = new List<BssidSnapshot>()
            };

            foreach (IAccessPoint bssid in radioGroup.ItsMembers)
            {
                // Each member becomes its own BSSID snapshot, in ItsMembers order, which
                // TakeSnapshot later searches for the connected BSSID.
                radioSnapshot.ItsBssidSnapshots.Add(new BssidSnapshot(bssid));
            }

            return radioSnapshot;
        }
    }
}
