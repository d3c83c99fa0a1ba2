using System.Collections.Generic;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Cloud.Models
{
    /// <summary>
    /// The older names the room snapshot service (RoomSnapshotService), the topology translation
    /// and the snapshot screen use for a site, a room, the parts of a room snapshot and of a site
    /// topology: a room's title is its name, its connected BSSID and link speed the ones heard in
    /// it, and a room with a snapshot is one that has been scanned.
    /// </summary>
    public static class SnapshotOlderNames
    {
        extension(SiteInfo siteInfo)
        {
            public long Id => siteInfo.id;
            public List<NetworkTopologyAccessPoint> AccessPoints { get => siteInfo.ItsAccessPointList; set => siteInfo.ItsAccessPointList = value; }
        }

        extension(Room room)
        {
            public int Id => room.ItsId;
            public string Title => room.ItsName;
            public ulong? ConnectedBssid => room.ItsConnectedBssidMacAddressUlongValue;
            public double? ConnectedLinkSpeed => room.ItsConnectedDataRate;
            public bool HasSnapshot { get => room.ItsHasBeenScannedFlag; set => room.ItsHasBeenScannedFlag = value; }
        }

        extension(RoomSnapshot snapshot)
        {
            public long RoomId { get => snapshot.ItsRoomId; set => snapshot.ItsRoomId = value; }
            public string RoomTitle { get => snapshot.ItsRoomName; set => snapshot.ItsRoomName = value; }
            public List<ChannelUtilizationSnapshot> ChannelUtilizations { get => snapshot.ItsChannelWiFiUtilizations; set => snapshot.ItsChannelWiFiUtilizations = value; }
            public List<NeighborSnapshot> Neighbors { get => snapshot.ItsNeighborSnapshots; set => snapshot.ItsNeighborSnapshots = value; }
            public List<RadioSnapshot> Radios { get => snapshot.ItsRadioSnapshots; set => snapshot.ItsRadioSnapshots = value; }
        }

        extension(RadioSnapshot radio)
        {
            public uint Channel { get => radio.ItsChannel; set => radio.ItsChannel = value; }
            public int Rssi { get => radio.ItsRssi; set => radio.ItsRssi = value; }
            public List<BssidSnapshot> Bssids { get => radio.ItsBssidSnapshots; set => radio.ItsBssidSnapshots = value; }
        }

        extension(BssidSnapshot bssid)
        {
            public ulong Bssid => bssid.ItsMacAddressUlongValue;
            public double? LinkSpeed { get => bssid.ItsConnectedDataRate; set => bssid.ItsConnectedDataRate = value; }
        }

        extension(NeighborSnapshot neighbor)
        {
            public ulong Bssid { get => neighbor.ItsMacAddressUlongValue; set => neighbor.ItsMacAddressUlongValue = value; }
            public uint Channel { get => neighbor.ItsChannel; set => neighbor.ItsChannel = value; }
            public int Rssi { get => neighbor.ItsRssi; set => neighbor.ItsRssi = value; }
            public string Width { get => neighbor.ItsChannelWidth; set => neighbor.ItsChannelWidth = value; }
            public uint? SecondaryChannelId { get => neighbor.ItsSecondaryChannel; set => neighbor.ItsSecondaryChannel = value; }
        }

        extension(NetworkTopologyAccessPoint accessPoint)
        {
            public List<NetworkTopologyRadio> Radios => accessPoint.ItsRadios;
        }

        extension(NetworkTopologyRadio radio)
        {
            public List<NetworkTopologyBssid> Bssids => radio.ItsBssids;
        }

        extension(NetworkTopologyBssid bssid)
        {
            public string Ssid => bssid.ItsSsid;
        }

        extension(ChannelUtilizationSnapshot utilization)
        {
            public uint ChannelId { get => utilization.ItsChannel; set => utilization.ItsChannel = value; }
            public double Utilization { get => utilization.ItsUtilization; set => utilization.ItsUtilization = value; }
        }
    }
}
