using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Cloud.Services;
using BssidSnapshot = RalnoVan.Inssider.Cloud.Models.BssidSnapshot;
using ChannelUtilizationSnapshot = RalnoVan.Inssider.Cloud.Models.ChannelUtilizationSnapshot;
using RadioSnapshot = RalnoVan.Inssider.Cloud.Models.RadioSnapshot;
using RoomSnapshot = RalnoVan.Inssider.Cloud.Models.RoomSnapshot;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Cloud.Windows.ViewModels
{
    /// <summary>
    /// The older names the snapshot screen's view models (SnapshotViewModel, RoomViewModel) use
    /// for the cloud services, the site topology and the site, room and snapshot models, each the
    /// member that does the same here: a room shown once scanned, a room or site made here until
    /// the cloud knows it, the strongest radio of a snapshot as the room's signal. The site
    /// topology of this generation keeps no network groups (084 NetworkGroup waits on the Wi-Fi
    /// parts), so each starred network stands as its own group.
    /// </summary>
    internal static class SnapshotScreenOlderNames
    {
        extension(ISessionService sessionService)
        {
            /// <summary>
            /// The session service of this generation does not hold the site selection; the site
            /// topology does (LockSiteSelection), and nothing in the snapshot screen locks it.
            /// </summary>
            public void SetSiteSelectionChangeability(bool changeable)
            {
            }

            public void SetSelectedSite(SiteInfo siteInfo) => sessionService.InitializeWithSelectedSite(siteInfo);

            /// <summary>Sends the snapshots of the current site not sent yet.</summary>
            public Task CheckSessionAsync() => sessionService.SendSnapshots();

            public bool ReachedMaxNumberOfSites() => sessionService.ItsHasReachedMaxSitesFlag;

            public bool IsAllowedUnlimitedNumberOfRooms() => sessionService.ItsUnlimited;

            public int GetAllowedNumberOfRooms() => sessionService.ItsMaxRoomsPerSite;
        }

        extension(IRoomSnapshotService roomSnapshotService)
        {
            public RoomSnapshot GetRoomSnapshot(Room room) => roomSnapshotService.TakeSnapshot(room);
        }

        extension(INetworkTopologyTranslationService networkTopologyService)
        {
            public void ApplySiteTopology(SiteInfo siteInfo) => networkTopologyService.InitializeWithRampartTopology(siteInfo);

            /// <summary>Starts the topology from the starred networks of a site made here.</summary>
            public void ApplyStarredSsids(List<string> ssids)
            {
                if (networkTopologyService is NetworkTopologyTranslationService translationService)
                    translationService.InitializeWithNetworkList(ssids);
                else
                    foreach (var ssid in ssids.Take(1))
                        networkTopologyService.InitializeWithSelectedNetwork(ssid);
            }
        }

        extension(ISiteTopologyService siteTopology)
        {
            public List<IEssidDetails> GetNetworks() => siteTopology.ItsStarredNetworks;

            /// <summary>
            /// The BSSIDs the site's networks may be starred by (those starred at the last snapshot
            /// of the site); null lets every network of the site's topology be starred.
            /// </summary>
            public void SetStarredNetwork(HashSet<string> bssids) => siteTopology.SetAllowedBssidsFilter(bssids);
        }

        extension(IEssidDetails essid)
        {
            public bool EssidIsStarred() => essid.IsStarred();
            public string ToSsidString() => essid.ItsSsid;
            public IEssidDetails GetNetworkGroup() => essid;
            public IEssidDetails GetStrongestEssid() => essid;
            public IEssidDetails GetPrimaryEssid() => essid;
            public List<IEssidDetails> GetEssids() => new List<IEssidDetails> { essid };
            public ICollection<IBssidDetails> GetBssids() => essid.ItsBssidCollection.Values;
        }

        extension(IBssidDetails bssid)
        {
            /// <summary>The BSSID in the text form the site topology's BSSID filter compares.</summary>
            public string GetMacAsMacId() => bssid.ItsBssid.ToString();
        }

        extension(SiteInfo siteInfo)
        {
            public List<Room> rooms { get => siteInfo.ItsRoomsList; set => siteInfo.ItsRoomsList = value; }

            /// <summary>A site the cloud has listed (not one made here and not sent yet).</summary>
            public bool visible { get => siteInfo.ItsExistsInCloudFlag; set => siteInfo.ItsExistsInCloudFlag = value; }

            /// <summary>A site made here that the cloud does not know yet.</summary>
            public bool lastRetrieved { get => !siteInfo.ItsExistsInCloudFlag; set => siteInfo.ItsExistsInCloudFlag = !value; }
        }

        extension(Room room)
        {
            public int id => room.ItsId;
            public string Name => room.ItsName;
            public bool HasBeenScannedFlag => room.ItsHasBeenScannedFlag;

            /// <summary>A room is shown once it has been scanned.</summary>
            public bool visible { get => room.ItsHasBeenScannedFlag; set => room.ItsHasBeenScannedFlag = value; }

            /// <summary>A room made here, which the next upload creates in the cloud.</summary>
            public bool lastRetrieved { get => room.ItsIsNewRoomFlag; set => room.ItsIsNewRoomFlag = value; }

            public int? signalStrength { get => room.ItsLastRssi; set => room.ItsLastRssi = value; }
            public RoomSnapshot snapshot { get => room.ItsRoomSnapshot; set => room.ItsRoomSnapshot = value; }
            public RoomSnapshot MostRecentSnapshot => room.ItsRoomSnapshot;
        }

        extension(RoomSnapshot roomSnapshot)
        {
            public List<RadioSnapshot> radios => roomSnapshot.ItsRadioSnapshots;
            public List<RadioSnapshot> RadioSnapshots => roomSnapshot.ItsRadioSnapshots;
            public List<ChannelUtilizationSnapshot> ChannelUtilizationSnapshots => roomSnapshot.ItsChannelWiFiUtilizations;
        }

        extension(RadioSnapshot radioSnapshot)
        {
            public int quality => radioSnapshot.ItsRssi;
            public bool? IsInSixGHzRange => radioSnapshot.Is6Ghz;
            public List<BssidSnapshot> BSSIDSnapshots => radioSnapshot.ItsBssidSnapshots;
        }

        extension(BssidSnapshot bssidSnapshot)
        {
            public string Ssid => bssidSnapshot.ItsDisplaySsid;
            public int? Rssi => bssidSnapshot.ItsRssi;
        }

        extension(ChannelUtilizationSnapshot channelUtilizationSnapshot)
        {
            public uint Channel => channelUtilizationSnapshot.ItsChannel;
        }
    }
}
