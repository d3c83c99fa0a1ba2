/*
 * Wraps a Room for display and adds per-room snapshot state. That state is two lists of access
 * point view models, one per radio band, flags for which bands have snapshots, and a flag for a
 * snapshot in progress. Most setters raise PropertyChanged unconditionally, even when the value is
 * unchanged. SnapshotViewModel.SnapshotRoom sets the in-progress flag to true before taking a
 * snapshot and back to false in a finally block.
 */
using RalnoVan.Inssider.Cloud.Models;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Cloud.Windows.ViewModels
{
    /// <summary>
    /// Backing class for room. Wraps a room and adds helpful info, mostly about snapshots
    /// </summary>
    public class RoomViewModel : Infrastructure.ViewModels.NotificationObject
    {
        /// <summary>
        /// The setter raises no PropertyChanged, so views bound to ItsName do not refresh when the
        /// room is replaced.
        /// </summary>
        public Models.Room ItsRoom
        {
            get { return _room; }
            set { _room = value; }
        }
        private Models.Room _room;
        /// <summary>
        /// Reads through _room, so it throws NullReferenceException until ItsRoom is assigned.
        /// </summary>
        public string ItsName => _room.Name;

        /// <summary>
        /// Flag, it's true if the snapshot service has made a snapshot
        /// </summary>
        public bool ItsHasBeenScannedFlag => _hasBeenScannedFlag;
        private bool _hasBeenScannedFlag = false;

        /// <summary>
        /// The top (strongest) RoomSnapshottedAccessPoint objects of this room. Sorted with strongest signal first.
        /// </summary>
        public List<RoomSnapshotAccessPointViewModel> ItsStrongestTwoGHzRadioAccessPoints
        {
            get { return _strongestTwoGHzRadioAccessPoints; }
            set
            {
                _strongestTwoGHzRadioAccessPoints = value;
                // Only replacing the list notifies; adding to or removing from the existing List
                // raises nothing, since List is not observable.
                RaisePropertyChanged(nameof(ItsStrongestTwoGHzRadioAccessPoints));
            }
        }
        /// <summary>
        /// Starts empty rather than null, so bindings always have a list to enumerate.
        /// </summary>
        private List<RoomSnapshotAccessPointViewModel> _strongestTwoGHzRadioAccessPoints = new List<RoomSnapshotAccessPointViewModel>();

        public List<RoomSnapshotAccessPointViewModel> ItsStrongestFiveGHzRadioAccessPoints
        {
            get { return _strongestFiveGHzRadioAccessPoints; }
            set
            {
                _strongestFiveGHzRadioAccessPoints = value;
                RaisePropertyChanged(nameof(ItsStrongestFiveGHzRadioAccessPoints));
            }
        }
        private List<RoomSnapshotAccessPointViewModel> _strongestFiveGHzRadioAccessPoints = new List<RoomSnapshotAccessPointViewModel>();


        public bool ItsHasTwoGhzRadioSnapshots
        {
            get
            {
                return _hastwoGhzRadioSnapshots;
            }
            set
            {
                _hastwoGhzRadioSnapshots = value;
                RaisePropertyChanged(nameof(ItsHasTwoGhzRadioSnapshots));
            }
        }
        /// <summary>
        /// Starts true while the five-gigahertz flag starts false, so a new room reports
        /// two-gigahertz snapshots but not five-gigahertz ones.
        /// </summary>
        private bool _hastwoGhzRadioSnapshots = true; // Default this to true
        
        public bool ItsHasFiveGhzRadioSnapshots
        {
            get
            {
                return _hasFiveGhzRadioSnapshots;
            }
            set
            {
                _hasFiveGhzRadioSnapshots = value;
                RaisePropertyChanged(nameof(ItsHasFiveGhzRadioSnapshots));
            }
        }
        private bool _hasFiveGhzRadioSnapshots = false;

        public bool ItsSnapshotTakingFlag
        {
            get
            {
                return _itsSnapshotTakingFlag;
            }
            set
            {
                _itsSnapshotTakingFlag = value;
                RaisePropertyChanged(nameof(ItsSnapshotTakingFlag));
            }
        }
        private bool _itsSnapshotTakingFlag;

        private string _snapshotStatusText;
    }
}
