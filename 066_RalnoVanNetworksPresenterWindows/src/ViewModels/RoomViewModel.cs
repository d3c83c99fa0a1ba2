/*
 * Wraps a cloud Room for display in a room list, with its name, whether a plugin created any
 * recent snapshot, the strongest access points per radio band, and whether a snapshot is being
 * taken. Only ItsRoom and ItsSnapshotTakingFlag raise change notifications. ItsName and
 * ItsHasBeenScannedFlag are computed from ItsRoom on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public class RoomViewModel : NotificationObject
    {
        #region Private Fields

        private Room _room;

        private List<RoomSnapshotAccessPointViewModel> _strongestTwoGHzRadioAccessPoints;

        private List<RoomSnapshotAccessPointViewModel> _strongestFiveGHzRadioAccessPoints;

        private bool _hasTwoGhzRadioSnapshots;

        private bool _hasFiveGhzRadioSnapshots;

        private bool _snapshotTaking;

        private string _name;

        #endregion

        #region Public Properties

        public Room ItsRoom
        {
            get
            {
                return this._room;
            }

            set
            {
                // Setting the room also notifies ItsName and ItsHasBeenScannedFlag, because both
                // are computed from it and have no setters of their own to raise events.
                this._room = value;
                this.RaisePropertyChanged("ItsRoom");
                this.RaisePropertyChanged("ItsName");
                this.RaisePropertyChanged("ItsHasBeenScannedFlag");
            }
        }

        public string ItsName
        {
            get
            {
                if (this.ItsRoom == null)
                {
                    // With no room assigned, the name is this fixed text instead of null.
                    return "HATCHBACK E-GEO MAXIMA THUNDERBIRD 9 VANTAGE V MUSTANG ...";
                }

                return this.ItsRoom.ItsName;
            }
        }

        public bool ItsHasBeenScannedFlag
        {
            get
            {
                // Any returns false on an empty sequence, so a room with no recent snapshots, or
                // with none carrying a plugin version, reads as not scanned.
                return this.ItsRoom != null &&
                    this.ItsRoom.GetRecentSnapshots().Any(snapshot => snapshot.ItsCreatedByPluginVersion != null);
            }
        }

        /// <summary>
        /// These four auto-properties raise no change notification when assigned.
        /// </summary>
        public List<RoomSnapshotAccessPointViewModel> ItsStrongestTwoGHzRadioAccessPoints { get; set; }

        public List<RoomSnapshotAccessPointViewModel> ItsStrongestFiveGHzRadioAccessPoints { get; set; }

        public bool ItsHasTwoGhzRadioSnapshots { get; set; }

        public bool ItsHasFiveGhzRadioSnapshots { get; set; }

        public bool ItsSnapshotTakingFlag
        {
            get
            {
                return this._snapshotTaking;
            }

            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                this._snapshotTaking = value;
                this.RaisePropertyChanged("ItsSnapshotTakingFlag");
            }
        }

        #endregion
    }
}
