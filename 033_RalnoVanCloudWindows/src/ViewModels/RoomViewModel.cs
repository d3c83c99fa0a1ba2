/*
 * Turns one room's most recent scan into per-band lists of the strongest starred-SSID access
 * points for a bound view. The constructor stores the room and starred list, then ZeroOutChartData
 * resets the flags and lists and calls UpdateAccessPoints. When the room has a most recent
 * snapshot, each band update runs the same path. It picks that band's radio snapshots, pairs every
 * BSSID with its radio and sorts them by RSSI, strongest first. It then keeps starred SSIDs only,
 * takes two, and looks up channel utilization by channel number. UpdateStarredSsidList swaps the
 * list and reruns the same rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Cloud.Models;
using BssidSnapshot = RalnoVan.Inssider.Cloud.Models.BssidSnapshot;
using ChannelUtilizationSnapshot = RalnoVan.Inssider.Cloud.Models.ChannelUtilizationSnapshot;
using RadioSnapshot = RalnoVan.Inssider.Cloud.Models.RadioSnapshot;
using RalnoVan.Cloud.Windows.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi;

namespace RalnoVan.Cloud.Windows.ViewModels
{
    public class RoomViewModel : NotificationObject
    {
        #region Properties

        private Room _room;

        /// <summary>
        /// Assigning the same instance raises no notification, and replacing the room does not
        /// rebuild the band lists; only UpdateAccessPoints does that.
        /// </summary>
        public Room ItsRoom
        {
            get => _room;
            set
            {
                if (value == _room) return;
                _room = value;
                RaisePropertyChanged(() => ItsRoom);
            }
        }

        // pass through properties of ItsRoom
        public string ItsName => ItsRoom.Name;
        /// <summary>
        /// These read the current room on every get, so they throw if ItsRoom is null and raise no
        /// change notification of their own.
        /// </summary>
        public bool ItsHasBeenScannedFlag => ItsRoom.HasBeenScannedFlag;

        private List<RoomSnapshotAccessPointViewModel> _twoGHzRadios;
        /// <summary>
        /// Equals on a List is reference equality, so only assigning a different list object
        /// notifies; the band updates always assign a freshly built list.
        /// </summary>
        public List<RoomSnapshotAccessPointViewModel> ItsStrongestTwoGHzRadioAccessPoints
        {
            get => _twoGHzRadios;
            set
            {
                if (Equals(value, _twoGHzRadios)) return;
                _twoGHzRadios = value;
                RaisePropertyChanged(() => ItsStrongestTwoGHzRadioAccessPoints);
            }
        }
        
        private List<RoomSnapshotAccessPointViewModel> _fiveGHzRadios;
        public List<RoomSnapshotAccessPointViewModel> ItsStrongestFiveGHzRadioAccessPoints
        {
            get => _fiveGHzRadios;
            set
            {
                if (Equals(value, _fiveGHzRadios)) return;
                _fiveGHzRadios = value;
                RaisePropertyChanged(() => ItsStrongestFiveGHzRadioAccessPoints);
            }
        }
        
        private List<RoomSnapshotAccessPointViewModel> _sixGHzRadios;
        public List<RoomSnapshotAccessPointViewModel> ItsStrongestSixGHzRadioAccessPoints
        {
            get => _sixGHzRadios;
            set
            {
                if (Equals(value, _sixGHzRadios)) return;
                _sixGHzRadios = value;
                RaisePropertyChanged(() => ItsStrongestSixGHzRadioAccessPoints);
            }
        }

        /// <summary>
        /// Set true when the band had any BSSID in the latest snapshot, even if none matched a
        /// starred SSID, so the matching list can be empty while this is true.
        /// </summary>
        private bool _hasTwoGhzSnapshot;
        public bool ItsHasTwoGhzRadioSnapshots
        {
            get => _hasTwoGhzSnapshot;
            set
            {
                if (value == _hasTwoGhzSnapshot) return;
                _hasTwoGhzSnapshot = value;
                RaisePropertyChanged(() => ItsHasTwoGhzRadioSnapshots);
            }
        }

        private bool _hasFiveGhzSnapshot;
        public bool ItsHasFiveGhzRadioSnapshots
        {
            get => _hasFiveGhzSnapshot;
            set
            {
                if (value == _hasFiveGhzSnapshot) return;
                _hasFiveGhzSnapshot = value;
                RaisePropertyChanged(() => ItsHasFiveGhzRadioSnapshots);
            }
        }

        private bool _hasSixGhzSnapshot;
        public bool ItsHasSixGhzRadioSnapshots
        {
            get => _hasSixGhzSnapshot;
            set
            {
                if (value == _hasSixGhzSnapshot) return;
                _hasSixGhzSnapshot = value;
                RaisePropertyChanged(() => ItsHasSixGhzRadioSnapshots);
            }
        }
        
        /// <summary>
        /// Within this class it is only ever reset to false, in ZeroOutChartData.
        /// </summary>
        private bool _snapshotTakingFlag;
        public bool ItsSnapshotTakingFlag
        {
            get => _snapshotTakingFlag;
            set
            {
                if (value == _snapshotTakingFlag) return;
                _snapshotTakingFlag = value;
                RaisePropertyChanged(() => ItsSnapshotTakingFlag);
            }
        }

        /// <summary>
        /// Kept by reference; List.Contains uses default string equality, so SSIDs must match
        /// exactly, including case.
        /// </summary>
        private List<string> starredSsids;

        #endregion

        #region Constructor

        /// <summary>
        /// Create a new Room view model
        /// </summary>
        /// <param name="room"></param>
        /// <param name="starredSsidList"></param>
        public RoomViewModel(Room room, List<string> starredSsidList)
        {
            // Order matters: the room and starred list must be set before ZeroOutChartData,
            // because it ends in UpdateAccessPoints, which reads both.
            ItsRoom = room;
            starredSsids = starredSsidList;
            ZeroOutChartData();
        }

        #endregion

        #region Methods

        private void ZeroOutChartData()
        {
            ItsHasTwoGhzRadioSnapshots = false;
            ItsHasFiveGhzRadioSnapshots = false;
            ItsHasSixGhzRadioSnapshots = false;
            ItsSnapshotTakingFlag = false;
            // Fields are written directly, bypassing the setters, so no list notification fires
            // here; they must be non-null before the band updates call Clear on them.
            _twoGHzRadios = new List<RoomSnapshotAccessPointViewModel>();
            _fiveGHzRadios = new List<RoomSnapshotAccessPointViewModel>();
            _sixGHzRadios = new List<RoomSnapshotAccessPointViewModel>();
            UpdateAccessPoints();
        }

        /// <summary>
        /// Update the starred SSID list in this viewmodel.  Also update the list of controls displayed in this room.
        /// </summary>
        /// <param name="starredSsidList"></param>
        public void UpdateStarredSsidList(List<string> starredSsidList)
        {
            starredSsids = starredSsidList;
            UpdateAccessPoints();
        }

        /// <summary>
        /// Re-publishes the current access point and channel util stats for each band.
        /// </summary>
        public void UpdateAccessPoints()
        {
            // With no snapshot, the lists and flags keep whatever values they already had.
            if (ItsRoom.MostRecentSnapshot != null)
            {
                UpdateTwoGhzAccessPoints();
                UpdateFiveGhzAccessPoints();
                UpdateSixGhzAccessPoints();
            }
        }

        private void UpdateTwoGhzAccessPoints()
        {
            // Clear empties the current list in place without a notification; if the band has no
            // BSSIDs the property is not reassigned, so only the flag change is announced.
            ItsStrongestTwoGHzRadioAccessPoints.Clear();
            var bandSnapshots = GetBssidSnapshotsForBand(IsInTwoGRange);
            if (bandSnapshots.Count <= 0)
            {
                ItsHasTwoGhzRadioSnapshots = false;
                return;
            }

            // Two is the per-band cap: at most the two strongest starred BSSIDs are shown.
            ItsStrongestTwoGHzRadioAccessPoints = GetStrongestAccessPointsForBand(bandSnapshots, 2);
            ItsHasTwoGhzRadioSnapshots = true;
        }
        
        private void UpdateFiveGhzAccessPoints()
        {
            // Same steps as the 2.4 GHz update, using the 5 GHz filter.
            ItsStrongestFiveGHzRadioAccessPoints.Clear();
            var bandSnapshots = GetBssidSnapshotsForBand(IsInFiveGRange);
            if (bandSnapshots.Count <= 0)
            {
                ItsHasFiveGhzRadioSnapshots = false;
                return;
            }

            ItsStrongestFiveGHzRadioAccessPoints = GetStrongestAccessPointsForBand(bandSnapshots, 2);
            ItsHasFiveGhzRadioSnapshots = true;
        }
        
        private void UpdateSixGhzAccessPoints()
        {
            // Same steps again, using the 6 GHz flag filter.
            ItsStrongestSixGHzRadioAccessPoints.Clear();
            var bandSnapshots = GetBssidSnapshotsForBand(IsInSixGRange);
            if (bandSnapshots.Count <= 0)
            {
                ItsHasSixGhzRadioSnapshots = false;
                return;
            }

            ItsStrongestSixGHzRadioAccessPoints = GetStrongestAccessPointsForBand(bandSnapshots, 2);
            ItsHasSixGhzRadioSnapshots = true;
        }

        /// <summary>
        /// Find all the BSSID snapshots in a band and their parent radio snapshot.
        /// </summary>
        /// <param name="bandFilter"></param>
        /// <returns></returns>
        private List<Tuple<BssidSnapshot, RadioSnapshot>> GetBssidSnapshotsForBand(System.Func<RadioSnapshot, bool> bandFilter)
        {
            // A radio on channel 6 with three BSSIDs yields three tuples, each carrying that same
            // radio so its channel can be read later.
            return ItsRoom.MostRecentSnapshot.RadioSnapshots
                .Where(bandFilter)
                .SelectMany(r => r.BSSIDSnapshots.Select(b => new Tuple<BssidSnapshot, RadioSnapshot>(b, r)))
                .ToList();
        }

        /// <summary>
        /// Take each BSSID, find its SSID, then send a flattened set of nice, concise model
        /// to the UI side for rendering and display.
        /// </summary>
        /// <param name="allSnapshotsForBand"></param>
        private List<RoomSnapshotAccessPointViewModel> GetStrongestAccessPointsForBand(List<Tuple<BssidSnapshot, RadioSnapshot>> allSnapshotsForBand, int howManyToInclude)
        {
            // Sorts the caller's list in place; List.Sort is not stable, so entries with equal
            // RSSI may come out in any order.
            allSnapshotsForBand.Sort(ByHighestSignalStraightForward);

            // Filtering after the sort keeps RSSI order, so Take returns the strongest starred
            // entries. Example: -40 (unstarred), -55, -60, -70 (starred) gives -55 and -60.
            var topSnapshots = allSnapshotsForBand
                .FindAll(IsInStarredSsids)
                .Take(howManyToInclude);

            var rssiModels = new List<RoomSnapshotAccessPointViewModel>();
            foreach (var snapshot in topSnapshots)
            {
                // Channel utilization is read from the room's snapshot for each model, so two
                // BSSIDs on one channel get the same value.
                rssiModels.Add(new RoomSnapshotAccessPointViewModel
                {
                    ItsChannel = snapshot.Item2.Channel,
                    ItsChannelUtilization = GetChannelUtilizationPercentFrom(snapshot.Item2.Channel, ItsRoom.MostRecentSnapshot.ChannelUtilizationSnapshots),
                    ItsName = snapshot.Item1.Ssid,
                    ItsRssi = snapshot.Item1.Rssi
                });
            }

            return rssiModels;
        }

        private static double GetChannelUtilizationPercentFrom(uint channel, List<ChannelUtilizationSnapshot> channelUtilizationSnapshots)
        {
            // Matches on the exact channel number; if several entries share a channel, the first
            // one wins.
            var selectedChannelSnapshot = channelUtilizationSnapshots.FirstOrDefault(c => c.Channel == channel);
            // A channel with no utilization entry reports 0 rather than failing.
            return selectedChannelSnapshot == null ? 0 : ChannelManager.NormalizeUtilization(selectedChannelSnapshot);
        }

        /// <summary>
        /// True if a Radio Snapshot is not a 6 GHz radio and is on a 2.4 GHz channel.
        /// </summary>
        /// <param name="rs"></param>
        /// <returns></returns>
        private static bool IsInTwoGRange(RadioSnapshot rs)
        {
            // A null 6 GHz flag counts as not 6 GHz, so such a radio is classed by channel number
            // alone, here channels 1 to 14.
            if (rs.IsInSixGHzRange ?? false) return false;
            return rs.Channel > 0 && rs.Channel <= 14;
        }

        /// <summary>
        /// True if a Radio Snapshot is not a 6 GHz radio and is on a 5 GHz channel.
        /// </summary>
        private static bool IsInFiveGRange(RadioSnapshot rs)
        {
            if (rs.IsInSixGHzRange ?? false) return false;
            // 6 GHz channel numbers overlap this 36 to 177 range, which is why the flag is checked
            // first; a flagged radio on channel 37 is excluded here.
            return rs.Channel >= 36 && rs.Channel <= 177;
        }
        
        /// <summary>
        /// True if a Radio Snapshot has the flag for 6G.
        /// </summary>
        private static bool IsInSixGRange(RadioSnapshot rs)
        {
            // Only an explicit true qualifies; a radio with an unknown flag can land in the 2.4 or
            // 5 GHz band instead.
            return rs.IsInSixGHzRange ?? false;
        }

        /// <summary>
        /// True if a BssidSnapshot is in the StarredSsids list
        /// </summary>
        private bool IsInStarredSsids(Tuple<BssidSnapshot, RadioSnapshot> snapshot)
        {
            // Throws if the starred list is null once a snapshot exists, since this runs for every
            // BSSID in a non-empty band.
            return starredSsids.Contains(snapshot.Item1.Ssid);
        }

        /// <summary>
        /// Strongest routers (highest RSSI) in the array will appear first.
        /// </summary>
        private static int ByHighestSignalStraightForward(Tuple<BssidSnapshot, RadioSnapshot> a, Tuple<BssidSnapshot, RadioSnapshot> b)
        {
            // RSSI is nullable, so nulls are handled explicitly before the numeric comparison. Two
            // nulls compare as equal; a null sorts after every measured value.
            var aRssi = a.Item1.Rssi;
            var bRssi = b.Item1.Rssi;
            if (aRssi == null) return bRssi == null ? 0 : 1;
            if (bRssi == null) return -1;
            // Example: -50 against -70 gives -1, so -50 sorts first; -70 against -50 gives 1.
            if (aRssi == bRssi) return 0;
            if (aRssi > bRssi) return -1;
            return 1;
        }

        #endregion
    }
}
