using RalnoVan.Infrastructure.ViewModels;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RalnoVan.Local.Cloud.Models
{
    /// <summary>
    /// Class representing a Room known to the back-end servers.
    /// </summary>
    public class Room : NotificationObject
    {
        /// <summary>
        /// These fields live outside JSON. They back notifying properties that the UI observes.
        /// </summary>
        private int? _lastRssi;
        private bool _hasBeenScannedFlag;
        private RoomSnapshot _roomSnapshot;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The identifier of the room.</param>
        /// <param name="name">The name of the room.</param>
        public Room(int id, string name)
        {
            ItsId = id;
            ItsName = name;
        }

        /// <summary>
        /// The database identifier of the room.
        /// </summary>
        [JsonProperty("room_id", Required = Required.Always)]
        public int ItsId { get; set; }

        /// <summary>
        /// The name of the room.
        /// </summary>
        [JsonProperty("room_name", Required = Required.Always)]
        public string ItsName { get; private set; }

        /// <summary>
        /// A flag indicating whether the room has been scanned.
        /// </summary>
        [JsonIgnore]
        public bool ItsHasBeenScannedFlag
        {
            get
            {
                return _hasBeenScannedFlag;
            }
            set
            {
                // Assigning an unchanged value returns early, so no property-changed event is
                // raised and bound views are not refreshed needlessly.
                if(value == _hasBeenScannedFlag)
                {
                    return;
                }

                _hasBeenScannedFlag = value;
                RaisePropertyChanged(() => ItsHasBeenScannedFlag);
            }
        }

        /// <summary>
        /// The last RSSI value seen.
        /// </summary>
        [JsonIgnore]
        public int? ItsLastRssi
        {
            get
            {
                return _lastRssi;
            }
            set
            {
                // Equality on int? counts null as equal to null, so clearing an already empty
                // value raises nothing.
                if(value == _lastRssi)
                {
                    return;
                }

                _lastRssi = value;
                RaisePropertyChanged(() => ItsLastRssi);
            }
        }

        /// <summary>
        /// A flag indicating whether this room has been saved
        /// on the back-end servers.
        /// </summary>
        [JsonIgnore]
        public bool ItsIsNewRoomFlag { get; set; }

        /// <summary>
        /// The best negotiated data rate for this room; if it has been calculated.
        /// </summary>
        [JsonIgnore]
        public double? ItsConnectedDataRate { get; set; }

        /// <summary>
        /// The local gateway ping test data. If it has been calculated and set.
        /// </summary>
        [JsonIgnore]
        public PingResult ItsLocalGatewayTest { get; set; }

        /// <summary>
        /// The various pings we are sending to a set of various domains to test connectivity of our network.
        /// </summary>
        [JsonIgnore]
        public List<PingResult> ItsPingedDomains { get; set; }

        /// <summary>
        /// The numeric MAC address of the BSSID we are connected to through this room; if it has been calculated.
        /// </summary>
        [JsonIgnore]
        public ulong? ItsConnectedBssidMacAddressUlongValue { get; set; }

        /// <summary>
        /// The latest room snapshot from the back-end; if it has been retrieved.
        /// </summary>
        [JsonIgnore]
        public RoomSnapshot ItsRoomSnapshot
        {
            get
            {
                return _roomSnapshot;
            }
            set
            {
                // This is a reference comparison. Assigning an equal but distinct snapshot
                // instance still raises the notification.
                if(value == _roomSnapshot)
                {
                    return;
                }

                _roomSnapshot = value;
                RaisePropertyChanged(() => ItsRoomSnapshot);
            }
        }

        /// <summary>
        /// Overriding ToString to return the room's name.
        /// </summary>
        /// <returns>The Room's name</returns>
        public override string ToString()
        {
            return ItsName;
        }
    }
}
