/*
 * Builds a point-in-time record of the Wi-Fi seen from a room and keeps every record in an
 * in-memory list. TakeSnapshot first refreshes the site topology and reads its access points,
 * keyed by MAC address. It then fills a RoomSnapshot with channel utilization, neighbors (heard
 * signals outside the topology) and radios (topology access points grouped by radio). The snapshot
 * is stored only if at least one radio was found, and events are then published and telemetry
 * logged. The snapshot list is shared state: adding, clearing and copying it are done under
 * _lockObject.
 */
using RalnoVan.Cloud.Events;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using BssidSnapshot = RalnoVan.Inssider.Cloud.Models.BssidSnapshot;
using ChannelUtilizationSnapshot = RalnoVan.Inssider.Cloud.Models.ChannelUtilizationSnapshot;
using NeighborSnapshot = RalnoVan.Inssider.Cloud.Models.NeighborSnapshot;
using RadioSnapshot = RalnoVan.Inssider.Cloud.Models.RadioSnapshot;
using RoomSnapshot = RalnoVan.Inssider.Cloud.Models.RoomSnapshot;
using FrequencyBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Cloud.Services
{
   // note that this class is not Thread Safe, it should be accessed by only one thread at a time.
   [Export(typeof(IRoomSnapshotService))] // export as singleton
   public class RoomSnapshotService : IRoomSnapshotService
   {
      /// <summary>
      /// Used to publish the snapshot-taken and snapshot-error events.
      /// </summary>
      private readonly IEventAggregator _eventAggregator;
      /// <summary>
      /// Supplies the raw heard signals for neighbors and the per-channel CCA totals for
      /// utilization.
      /// </summary>
      private readonly IWiFiCollections _wiFiCollections;
      [Import]
      internal Lazy<IUnilyticsLogger> _unilytics;
      /// <summary>
      /// Site topology provider: refreshed at the start of each snapshot and asked to uncache at
      /// the end.
      /// </summary>
      private readonly ISiteTopologyService _deviceListProvider;
      private List<RoomSnapshot> _roomSnapshots = new List<RoomSnapshot>();
      private List<IEssidDetails> _networkTopologyEssids = new List<IEssidDetails>();
      private readonly object _lockObject = new object();


      /// <summary>
      /// Set after the first topology error event and never cleared, not even by Reset, so that
      /// event is logged at most once per service instance.
      /// </summary>
      private bool _isTopologyErrorLogged;

      /// <summary>
      /// Returns a new list built under the lock, so callers can enumerate it while another
      /// snapshot is added; the RoomSnapshot objects inside are the same instances that are stored.
      /// </summary>
      public List<RoomSnapshot> ItsRoomSnapshots
      {
         get
         {
            lock (this._lockObject)
            {
               return new List<RoomSnapshot>(_roomSnapshots);
            }
         }
      }




      [ImportingConstructor]
      public RoomSnapshotService(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections, ISiteTopologyService siteTopologyService)
      {
         this._eventAggregator = eventAggregator;
         this._wiFiCollections = wiFiCollections;
         this._deviceListProvider = siteTopologyService;
      }

      /// <summary>
      /// Swaps in a new empty list under the lock, so a copy returned earlier by ItsRoomSnapshots
      /// keeps its contents.
      /// </summary>
      private void ClearSnapshots()
      {
         lock (this._lockObject)
         {
            _roomSnapshots = new List<RoomSnapshot>();
         }
      }

      /// <summary>
      /// Returns null, after publishing RoomSnapshotErrorEvent, when no radio could be built;
      /// otherwise it stores the snapshot, marks the room, publishes the room title and returns the
      /// snapshot.
      /// </summary>
      public RoomSnapshot TakeSnapshot(Room room)
      {
         // make sure this snapshot is getting the right site Topology loaded
         _deviceListProvider.RefreshSiteTopology();

         // Read only after the refresh above, so the dictionary reflects the topology just loaded.
         var bssids = _deviceListProvider.GetAccessPointsFromSiteTopology();

         Console.WriteLine("");
         Console.WriteLine("Wifi#RoomSnapshotService#TakeSnapshot - About to take snapshot of room '" + room.Title + "'");
         Console.WriteLine(string.Format("Wifi#RoomSnapshotService#TakeSnapshot - siteTopologyBssid contains {0} mac addresses", bssids.Count));

         // Access points whose ChannelInfo is null fall into an "Unknown" group; groups are
         // ordered by the band's string name.
         var orderedBssids = bssids.Values.GroupBy(w => w.ChannelInfo?.Band.ToString() ?? "Unknown").OrderBy(o => o.Key);
         foreach (var group in orderedBssids)
         {
            // A BSSID counts as found when it has an RSSI value, meaning it was heard in this
            // capture.
            var found = group.Count(c => c.Rssi.HasValue);
            var notFound = group.Count(c => !c.Rssi.HasValue);
            Console.WriteLine(string.Format("Wifi#RoomSnapshotService#TakeSnapshot - siteTopologyBssid grouped by band | Band: {0}; Count: {1}; Found: {2}; Not Found: {3}", group.Key, group.Count(), found, notFound));
            // Only the Unknown group is logged BSSID by BSSID, since its band cannot be shown.
            if (group.Key == "Unknown")
            {
               foreach (var bssid in group)
               {
                  Console.WriteLine("   Bssid: " + bssid.MacAddress.ToString() + "; Rssi: " + (bssid.Rssi?.ToString() ?? "none") + "; Name: " + bssid.Essid);
               }
            }
         }
         Console.WriteLine("");

         var snapshot = PrepareNewRoomSnapshot(room);
         snapshot.ChannelUtilizations = GetCurrentRoomChannelUtilization();
         snapshot.Neighbors = GetNeighborsFromBssidList(bssids);
         snapshot.Radios = GetRadiosFromBssidList(bssids);

         // GetRadiosFromBssidList adds only non-null radios, so this is the check for an empty
         // radio list.
         if (!snapshot.Radios.Where(r => r != null).ToList().Any())
         {
            _eventAggregator.GetEvent<RoomSnapshotErrorEvent>().Publish(null);
            return null;
         }

         // Only the first BssidSnapshot matching the connected BSSID gets the link speed; if that
         // BSSID is not in any radio, nothing changes.
         if (room.ConnectedBssid.HasValue && room.ConnectedLinkSpeed.HasValue)
         {
            var connectedBssid = snapshot.Radios.SelectMany(r => r.Bssids).FirstOrDefault(b => b.Bssid == room.ConnectedBssid);
            if (connectedBssid != null)
            {
               connectedBssid.LinkSpeed = room.ConnectedLinkSpeed;
            }
         }
         //hold up access to snapshots while adding snapshot
         lock (this._lockObject)
         {
            _roomSnapshots.Add(snapshot);
         }

         // Set only on success; the error path above returns before reaching it.
         room.HasSnapshot = true;

         _eventAggregator.GetEvent<RoomSnapshotTakenEvent>().Publish(room.Title);

         // Telemetry and uncaching run after subscribers have been notified of the new snapshot.
         ReportSnapshotTopologyDiscrepancies(room.Id);
         _deviceListProvider.UnCacheMemoryDevicefiles();
         return snapshot;
      }

      /// <summary>
      /// Removes every snapshot whose RoomId equals the room's Id; when nothing matches, the list
      /// is unchanged.
      /// </summary>
      public void RemoveAllSnapshotsOfRoom(Room room)
      {
         this._roomSnapshots.RemoveAll(s => s.RoomId == room.Id);
      }

      public void Reset()
      {
         ClearSnapshots();
      }

      [NotNull]
      private List<NeighborSnapshot> GetNeighborsFromBssidList(ConcurrentDictionary<ulong, IBssidDetails> bssids)
      {
         var neighborList = new List<NeighborSnapshot>();
         // Walks a copy of all raw signals; unheard ones and any MAC that is a key in the topology
         // dictionary are skipped.
         foreach (var bssid in _wiFiCollections.RawSignals.Values.ToList())
         {
            if (!bssid.Rssi.HasValue) continue;
            // access points of the site topology are not neighbors
            if (bssids.ContainsKey(bssid.MacAddress.Value)) continue;

            var neighbor = new NeighborSnapshot
            {
               Channel = bssid.ChannelInfo.Number,
               Bssid = bssid.MacAddress.Value,
               Rssi = bssid.Rssi.Value,
               Width = bssid.ChannelInfo.Width.ToString()
            };

            // A secondary channel wins; otherwise the extension channel is used only when the
            // primary is below 149. For example, primary 36 with extension 40 gives
            // SecondaryChannelId 40, while primary 149 with extension 153 leaves it unset.
            if (bssid.ChannelInfo.SecondaryChannel > 0)
            {
               neighbor.SecondaryChannelId = bssid.ChannelInfo.SecondaryChannel;
            }
            else if (bssid.PrimaryChannel.Number < 149 && bssid.ChannelInfo.ExtensionChannel > 0)
            {
               neighbor.SecondaryChannelId = bssid.ChannelInfo.ExtensionChannel;
            }

            neighborList.Add(neighbor);
         }

         return neighborList;
      }

      /// <summary>
      /// Keeps only channels whose CCATotal is above zero, so channels with no measured utilization
      /// are left out of the snapshot.
      /// </summary>
      private List<ChannelUtilizationSnapshot> GetCurrentRoomChannelUtilization()
      {
         var channelsList = _wiFiCollections.Channels.Values.ToList();
         var snapshot = new List<ChannelUtilizationSnapshot>(channelsList.Count());
         foreach (var channel in channelsList)
         {
            if (channel.CCATotal > 0.0)
            {
               snapshot.Add(new ChannelUtilizationSnapshot
               {
                  ChannelId = channel.ParentKey,
                  Utilization = channel.CCATotal
               });
            }
         }
         return snapshot;
      }

      private List<RadioSnapshot> GetRadiosFromBssidList(ConcurrentDictionary<ulong, IBssidDetails> bssids)
      {
         var radios = new List<RadioSnapshot>();
         // Holds MAC addresses already covered by a radio, so sibling BSSIDs of one physical radio
         // produce a single RadioSnapshot.
         var visitedRadios = new HashSet<ulong>();
         foreach (var bssid in bssids.Values)
         {
            // For example, if BSSIDs A and B share a radio, handling A marks both, and B is
            // skipped here.
            if (visitedRadios.Contains(bssid.MacAddress.Value)) continue;

            RadioSnapshot snapshot;
            var apRadio = bssid.ApRadio;
            if (apRadio != null) // we have the Radio Module
            {
               snapshot = GetRadioSnapshotFromApRadio(apRadio);
               // A radio with no heard BSSID yields null and marks nothing, so each of its sibling
               // BSSIDs retries it and is dropped the same way.
               if (snapshot == null) continue;
               foreach (var rBssid in apRadio.Bssids.Values)
                  visitedRadios.Add(rBssid.MacAddress.Value);
            }
            else if (bssid.Rssi.HasValue)
            {
               snapshot = GetRadioSnapshotFromBssid(bssid);
               visitedRadios.Add(bssid.MacAddress.Value);
            }
            else
            {
               snapshot = null;
            }

            if (snapshot != null)
               radios.Add(snapshot);
         }

         Console.WriteLine(string.Format("Wifi#RoomSnapshotService#GetRadiosFromBssidList - Number of radios: {0}", radios.Count));
         // Labels radios for logging only: Is6Ghz true gives "6 GHz", otherwise channel above 14
         // gives "5 GHz" (e.g. 36) and the rest "2.4 GHz" (e.g. 6).
         foreach (var group in radios.GroupBy(w => w.Is6Ghz.GetValueOrDefault() ? "6 GHz" : (w.Channel > 14 ? "5 GHz" : "2.4 GHz")).OrderBy(o => o.Key))
         {
            Console.WriteLine(string.Format("Wifi#RoomSnapshotService#GetRadiosFromBssidList - Band: {0}; Count: {1}", group.Key, group.Count()));
         }

         var sixGhzRadios = radios.Where(w => w.Is6Ghz.GetValueOrDefault()).ToList();
         if (sixGhzRadios.Any())
         {
            Console.WriteLine("Wifi#RoomSnapshotService#GetRadiosFromBssidList - 6 GHz radios:");
            foreach (var radio in sixGhzRadios)
               Console.WriteLine(string.Format("   Channel: {0}; Rssi: {1}; Is6Ghz: {2}; Bssids: {3}",
                  radio.Channel, radio.Rssi, radio.Is6Ghz, radio.Bssids.Count));
         }
         else
         {
            Console.WriteLine("Wifi#RoomSnapshotService#GetRadiosFromBssidList - No 6 GHz radios found");
            Console.WriteLine("Wifi#RoomSnapshotService#GetRadiosFromBssidList - 5 GHz radios:");
            foreach (var radio in radios.Where(w => w.Channel > 14))
               Console.WriteLine(string.Format("   Channel: {0}; Is6Ghz: {1}", radio.Channel, radio.Is6Ghz?.ToString() ?? "none"));
         }
         Console.WriteLine("Wifi#RoomSnapshotService#GetRadiosFromBssidList - Done");
         Console.WriteLine("");
         return radios;
      }

      /// <summary>
      /// The radio's channel and RSSI come from the first heard BSSID in the dictionary's
      /// enumeration order; null means no BSSID of the radio was heard.
      /// </summary>
      private RadioSnapshot GetRadioSnapshotFromApRadio(IApRadioDetails radio)
      {
         foreach (var bssid in radio.Bssids.Values.ToList())
         {
            //grab the first bssid that was heard
            if (bssid.Rssi.HasValue)
            {
               return GetRadioSnapshotFromBssid(bssid);
            }
         }
         return null;
      }

      /// <summary>
      /// Callers pass only heard BSSIDs, which Rssi.Value requires.
      /// </summary>
      private RadioSnapshot GetRadioSnapshotFromBssid(IBssidDetails bssid)
      {
         var snapshot = new RadioSnapshot
         {
            Channel = bssid.ChannelInfo.Number,
            Rssi = bssid.Rssi.Value,
            Is6Ghz = bssid.ChannelInfo.FrequencyBand != FrequencyBand.Band6Ghz ? (bool?)null : true,
            Bssids = new List<BssidSnapshot>()
         };

         if (bssid.ApRadio == null)
         {
            snapshot.Bssids.Add(new BssidSnapshot(bssid));
         }
         else
         {
            // Every BSSID of the radio is recorded, heard or not, so the snapshot lists all SSIDs
            // the radio serves.
            foreach (var apBssid in bssid.ApRadio.Bssids.Values.ToList())
            {
               snapshot.Bssids.Add(new BssidSnapshot(apBssid));
            }
         }
         return snapshot;
      }

      /// <summary>
      /// Fills only the room identity; the caller adds the measurements.
      /// </summary>
      private RoomSnapshot PrepareNewRoomSnapshot(Room room)
      {
         return new RoomSnapshot
         {
            RoomId = room.Id,
            RoomTitle = room.Title,
            SiteMapId = room.SiteMapId,
            FloorPlanId = room.FloorPlanId
         };
      }

      private void ReportSnapshotTopologyDiscrepancies(int roomId)
      {
         var essids = _deviceListProvider.GetSiteTopologyEssids();
         // A null ESSID list ends the method before either telemetry event is logged.
         if (essids == null)
         {
            return;
         }

         // Only the first topology ESSID is reported, giving its SSID, BSSID count and radio
         // count.
         var matchedEssid = _deviceListProvider.GetSiteTopologyEssids().FirstOrDefault();
         if (matchedEssid != null)
         {
            // The null-conditional skips logging when the Lazy logger was not imported.
            _unilytics?.Value.LogEvent("Wifi#" + nameof(ReportSnapshotTopologyDiscrepancies), new Dictionary<string, string>
            {
               {"Room Id", roomId.ToString()},
               {"Network Topology", matchedEssid.Ssid.ToString()},
               {"Network Topologies Count", matchedEssid.Bssids.Count.ToString()},
               {"Network Topologies Applied", matchedEssid.NumberOfRadios.ToString()}
            }, null);
         }

         // Reached whenever the ESSID list is not null, including when it is empty.
         if (!_isTopologyErrorLogged)
         {
            _unilytics?.Value.LogEvent("Wifi#RoomSnapshotService#TopologyError", null, new Dictionary<string, string>
            {
               {"Description", "No Network Topologies found for this signal capture"}
            });
            _isTopologyErrorLogged = true;
         }
      }
   }
}
