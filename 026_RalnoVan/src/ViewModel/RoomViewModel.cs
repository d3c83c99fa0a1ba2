using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Local.Cloud.Models;

namespace RalnoVan.ViewModel
{
    public class RoomViewModel : NotificationObject
    {
        #region fields
        private bool _itsHasTwoGhzRadioSnapshots;
        private bool _itsHasFiveGhzRadioSnapshots;
        private bool _itsSnapshotTakingFlag;
        private readonly string _starredNetworkssid;
        private Room _itsRoom;
        private List<RoomSnapshotAccessPointViewModel> _itsStrongestTwoGHzRadioAccessPoints;
        private List<RoomSnapshotAccessPointViewModel> _itsStrongestFiveGHzRadioAccessPoints;

        #endregion

        #region properties


        /// <summary>
        /// This throws if ItsRoom is null.
        /// </summary>
        public string ItsName => ItsRoom.ItsName;

        public Room ItsRoom
        {
            get { return _itsRoom; }
            set
            {
                if (value == _itsRoom) return;
                _itsRoom = value;
                RaisePropertyChanged(() => ItsRoom);
            }
        }

        public List<RoomSnapshotAccessPointViewModel> ItsStrongestTwoGHzRadioAccessPoints
        {
            get { return _itsStrongestTwoGHzRadioAccessPoints; }
            set
            {
                // Equals on a List compares references. Reassigning the same list, even after
                // changing its contents, raises nothing.
                if (Equals(value, _itsStrongestTwoGHzRadioAccessPoints)) return;
                _itsStrongestTwoGHzRadioAccessPoints = value;
                RaisePropertyChanged(() => ItsStrongestTwoGHzRadioAccessPoints);
            }
        }

        public List<RoomSnapshotAccessPointViewModel> ItsStrongestFiveGHzRadioAccessPoints
        {
            get { return _itsStrongestFiveGHzRadioAccessPoints; }
            set
            {
                if (Equals(value, _itsStrongestFiveGHzRadioAccessPoints)) return;
                _itsStrongestFiveGHzRadioAccessPoints = value;
                RaisePropertyChanged(() => ItsStrongestFiveGHzRadioAccessPoints);
            }
        }

        public bool ItsHasTwoGhzRadioSnapshots
        {
            get { return _itsHasTwoGhzRadioSnapshots; }
            set
            {
                if (value == _itsHasTwoGhzRadioSnapshots) return;
                _itsHasTwoGhzRadioSnapshots = value;
                RaisePropertyChanged(() => ItsHasTwoGhzRadioSnapshots);
            }
        }

        public bool ItsHasFiveGhzRadioSnapshots
        {
            get { return _itsHasFiveGhzRadioSnapshots; }
            set
            {
                if (value == _itsHasFiveGhzRadioSnapshots) return;
                _itsHasFiveGhzRadioSnapshots = value;
                RaisePropertyChanged(() => ItsHasFiveGhzRadioSnapshots);
            }
        }

        public bool ItsSnapshotTakingFlag
        {
            get { return _itsSnapshotTakingFlag; }
            set
            {
                if (value == _itsSnapshotTakingFlag) return;
                _itsSnapshotTakingFlag = value;
                RaisePropertyChanged(() => ItsSnapshotTakingFlag);
            }
        }

        #endregion

        #region constructor
        /// <summary>
        /// The starred SSID is fixed for the lifetime of this object. A null or empty value turns
        /// off filtering.
        /// </summary>
        public RoomViewModel(Room room, string starredSsid)
        {
            ItsRoom = room;
            _starredNetworkssid = starredSsid;
            LoadRadioSnapshots();
        }

        #endregion

        #region methods

        private void LoadRadioSnapshots()
        {
            ItsHasTwoGhzRadioSnapshots = false;
            ItsHasFiveGhzRadioSnapshots = false;
            ItsSnapshotTakingFlag = false;

            // These assign the fields directly, so no change is raised. Each list is guaranteed
            // non-null before Clear is called on it.
            _itsStrongestTwoGHzRadioAccessPoints = new List<RoomSnapshotAccessPointViewModel>();
            _itsStrongestFiveGHzRadioAccessPoints = new List<RoomSnapshotAccessPointViewModel>();

            UpdateAccessPoints();
        }

        public void UpdateAccessPoints()
        {
            var snapshot = ItsRoom.ItsRoomSnapshot;
            // When the room has no snapshot, both lists and both flags keep their previous values.
            if (snapshot != null)
            {
                GetAccessPoints2GHz();
                GetAccessPoints5GHz();
            }
        }

        private void GetAccessPoints2GHz()
        {
            // Update ItsStrongest2GHzRadioAccessPoints
            ItsStrongestTwoGHzRadioAccessPoints.Clear();
            var snapshotTuples = GetRadioByFrequencySnapshots(a => IsChannelInRange(a));

            // if there are no radios for the frequency, the rows will be empty to show that the room has no snapshot for this frequency
            if (snapshotTuples.Count <= 0)
            {
                ItsHasTwoGhzRadioSnapshots = false;
                return;
            }

            // The new list is a different instance, so the reference check in the setter passes
            // and the change is raised.
            ItsStrongestTwoGHzRadioAccessPoints = GetRadioAccessPoints(snapshotTuples);
            ItsHasTwoGhzRadioSnapshots = true;
        }

        private void GetAccessPoints5GHz()
        {
            // Update ItsStrongest5GHzRadioAccessPoints
            ItsStrongestFiveGHzRadioAccessPoints.Clear();
            var snapshotTuples = GetRadioByFrequencySnapshots(a => !IsChannelInRange(a));

            if (snapshotTuples.Count <= 0)
            {
                ItsHasFiveGhzRadioSnapshots = false;
                return;
            }

            ItsStrongestFiveGHzRadioAccessPoints = GetRadioAccessPoints(snapshotTuples);
            ItsHasFiveGhzRadioSnapshots = true;

        }

        // builds a list of bssid snapshot and radio snapshots tuples based on whether they meet the predicate
        private List<Tuple<BssidSnapshot, RadioSnapshot>> GetRadioByFrequencySnapshots(Func<RadioSnapshot, bool> predicate)
        {
            var tupleList = new List<Tuple<BssidSnapshot, RadioSnapshot>>();

            // Add all the radio snaphots according to the predicate, bssids included as well
            foreach (var radio in ItsRoom.ItsRoomSnapshot.ItsRadioSnapshots.Where(radio => predicate(radio)))
            {
                foreach (var bssid in radio.ItsBssidSnapshots)
                {
                    tupleList.Add(new Tuple<BssidSnapshot, RadioSnapshot>(bssid, radio));
                }
            }
            return tupleList;
        }

        //The top two access points for a room have to be the 2 strongest access points for that room (by RSSI).
        private List<RoomSnapshotAccessPointViewModel> GetRadioAccessPoints(List<Tuple<BssidSnapshot, RadioSnapshot>> snapshotTuples, int maxCount = 2)
        {
            // order by rssi descending
            snapshotTuples.Sort((a, b) =>
            {
                // Null RSSI sorts after every measured value. When a is null this returns 1.
                // When only b is null it returns -1. Either way the null entry comes last, so
                // entries without a reading take the top slots only when nothing else is
                // available.
                if (a.Item1.ItsRssi == b.Item1.ItsRssi) return 0;
                if (a.Item1.ItsRssi == null) return 1;
                if (b.Item1.ItsRssi == null) return -1;
                return (a.Item1.ItsRssi > b.Item1.ItsRssi) ? -1 : 1;
            });

            // keep only the starred network if there's a star
            var strongestRadioTuples = string.IsNullOrEmpty(_starredNetworkssid) ? snapshotTuples.Take(maxCount) : snapshotTuples.Where(IsTheStarredSsid).Take(maxCount);

            // convert tuples to access point view models
            var strongestAccessPoints = new List<RoomSnapshotAccessPointViewModel>();
            foreach (var roomAccessPoint in strongestRadioTuples)
            {
                strongestAccessPoints.Add(new RoomSnapshotAccessPointViewModel
                {
                    ItsChannel = roomAccessPoint.Item2.ItsChannel,
                    ItsChannelUtilization = GetChannelUtilization(roomAccessPoint.Item2.ItsChannel, ItsRoom.ItsRoomSnapshot.ItsChannelWiFiUtilizations),
                    ItsName = roomAccessPoint.Item1.ItsName,
                    ItsRssi = roomAccessPoint.Item1.ItsRssi
                });
            }
            return strongestAccessPoints;
        }

        /// <summary>
        /// Gets the channel utilization for a certain channel. This might be 0.
        /// </summary>
        /// <param name="channel">the channel to look for utilizations on</param>
        /// <param name="channelWifiUtil">list of all the channel wifi utilizations</param>
        private static double GetChannelUtilization(uint channel, List<ChannelUtilizationSnapshot> channelWifiUtil)
        {
            // Only the first snapshot for a channel is used. A channel with no snapshot yields 0.
            var channelUtil = channelWifiUtil.FirstOrDefault(a => a.ItsChannel == channel);
            return channelUtil != null ? channelUtil.ItsUtilization : 0; // 0 indicates no APs operated on that channel
        }

        private bool IsTheStarredSsid(Tuple<BssidSnapshot, RadioSnapshot> a)
        {
            return a.Item1.ItsDisplaySsid == _starredNetworkssid;
        }

        /// <summary>
        /// Channels 1 to 29 count as 2.4 GHz. Every other channel, including 0, falls to the 5 GHz
        /// side, because that side uses the negation of this test.
        /// </summary>
        private static bool IsChannelInRange(RadioSnapshot a)
        {
            return a.ItsChannel > 0 && a.ItsChannel < 30;
        }

        #endregion
    }
}
