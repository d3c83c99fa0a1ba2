/*
 * Holds one Wi-Fi event for display. It stores an id drawn from a shared static counter, a
 * timestamp, an enabled flag, a type and severity, and the clients, BSSIDs and ESSIDs involved.
 * The constructor assigns the id, stores the event and sets the time through its property. It then
 * creates empty lists, derives the type and severity, and last fills the lists and picks a default
 * description. Time, last-seen and enabled changes are announced through the NotificationObject
 * base so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class BaseWiFiEventMetaData : NotificationObject
    {
        #region Private Fields

        private DateTime _dateTime;
        private string _channelsString;
        private TimeSpan _lastSeenTimeSpan;
        public bool _isEnabled;
        /// <summary>
        /// Shared by every instance: each constructor takes the current value and then increments
        /// it, so the first event gets 0, the next 1, and so on.
        /// </summary>
        private static ulong _currentEventId;
        /// <summary>
        /// The three lists are created in the constructor and are never replaced. The properties
        /// below return these same instances, so callers see and change the event's own lists.
        /// </summary>
        private readonly List<IClientDetails> _clients;
        private readonly List<IBssidDetails> _bssids;
        private readonly List<IEssidDetails> _essids;
        private readonly WiFiEvents _wifiEvent;
        private string _description;
        private readonly WiFiEventTypes _eventType;
        private readonly WiFiEventSeverity _eventSeverity;
        private readonly ulong _eventId;
        private readonly bool _isClientEvent;
        #endregion

        #region Public Properties

        public List<IClientDetails> ItsClientList => _clients;
        public List<IBssidDetails> ItsBssidList => _bssids;
        public List<IEssidDetails> ItsEssidList => _essids;
        public WiFiEvents ItsWiFiEvent => _wifiEvent;

        public string ItsChannelsString
        {
            get { return _channelsString; }
            set { _channelsString = value; }
        }

        public string ItsDescription
        {
            get { return _description; }
            set { _description = value; }
        }

        public DateTime ItsDateTime
        {
            get { return _dateTime; }
            set
            {
                if (value == _dateTime)
                {
                    return;
                }

                _dateTime = value;
                // The notification names ItsLocalTimeString rather than ItsDateTime, because that
                // display text is derived from this value.
                RaisePropertyChanged(() => ItsLocalTimeString);
            }
        }

        /// <summary>
        /// Recomputed on each read: converts the stored time to the local zone and formats it with
        /// the current culture.
        /// </summary>
        public string ItsLocalTimeString => ItsDateTime.ToLocalTime().ToString();

        public TimeSpan ItsLastSeenTimeSpan
        {
            get { return _lastSeenTimeSpan; }
            set
            {
                // Returning early on an equal value means no change notification is raised when
                // nothing changed.
                if (value == _lastSeenTimeSpan)
                {
                    return;
                }

                _lastSeenTimeSpan = value;
                RaisePropertyChanged(() => ItsLastSeenTimeSpan);
            }
        }

        public bool ItsIsEnabledFlag
        {
            get { return _isEnabled; }
            set
            {
                if (value == _isEnabled)
                {
                    return;
                }

                _isEnabled = value;
                RaisePropertyChanged(() => ItsIsEnabledFlag);
            }
        }

        public WiFiEventTypes ItsEventType => _eventType;
        public WiFiEventSeverity ItsEventSeverity => _eventSeverity;
        public ulong ItsEventId => _eventId;
        public bool ItsClientEventFlag => _isClientEvent;
        #endregion

        #region Construct

        /// <summary>
        /// The optional lists default to null. For non-client events a null list simply leaves the
        /// matching list empty.
        /// </summary>
        public BaseWiFiEventMetaData(WiFiEvents wifiEvent, DateTime timestamp, List<IClientDetails> clients = null, bool isClientEvent = false, List<IBssidDetails> bssids = null, List<IEssidDetails> essids = null)
        {
            // Post-increment: this event keeps the old counter value and the next event gets one
            // more.
            _eventId = _currentEventId++;
            _isClientEvent = isClientEvent;
            _isEnabled = true;
            _wifiEvent = wifiEvent;

            // Goes through the setter, so a timestamp equal to the default DateTime leaves the
            // field as it is and raises nothing.
            ItsDateTime = timestamp;

            // The lists must exist before DefaultDescriptionIfNoClientsList runs, because that
            // step adds into them.
            _clients = new List<IClientDetails>();
            _bssids = new List<IBssidDetails>();
            _essids = new List<IEssidDetails>();

            // Type and severity depend only on wifiEvent and are fixed for the life of the object.
            _eventType = GetEventType(wifiEvent);
            _eventSeverity = GetEventSeverity(wifiEvent);

            DefaultDescriptionIfNoClientsList(wifiEvent, clients, bssids, essids);
        }

        #endregion
        #region DefaultDescriptionStrings

        private void DefaultDescriptionIfNoClientsList(WiFiEvents wifiEvent, List<IClientDetails> clients, List<IBssidDetails> bssids, List<IEssidDetails> essids)
        {
            // For client events every client is copied, but the BSSID and its ESSID come only from
            // the first client. The bssids and essids arguments are ignored and no description is
            // set.
            if (ItsClientEventFlag)
            {
                _clients.AddRange(clients);
                // With an empty clients list, bs and es are both null, so no BSSID or ESSID is
                // added.
                var bs = clients.FirstOrDefault()?.ItsBssidDetails;
                var es = bs != null ? bs.ItsEssidDetails : null;
                if (bs != null)
                {
                    _bssids.Add(bs);
                }
                if (es != null)
                {
                    _essids.Add(es);
                }
            }
            else
            {
                // For other events each supplied list is copied whole, and null lists are skipped.
                if (bssids != null)
                {
                    _bssids.AddRange(bssids);
                }
                if (essids != null)
                {
                    _essids.AddRange(essids);
                }
                if (clients != null)
                {
                    _clients.AddRange(clients);
                }

                switch (wifiEvent)
                {
                    case WiFiEvents.BssidAdded:       // This description is the same for all these cases.
                    case WiFiEvents.BssidChannelWidthHigherEvent:
                    case WiFiEvents.BssidMissingEvent:
                    case WiFiEvents.BssidRemoved:
                    case WiFiEvents.BssidAuthWeakenedEvent: 
                        // Uses the first BSSID's value as text. The description stays null when no
                        // BSSIDs were given.
                        ItsDescription = _bssids.FirstOrDefault()?.ItsBssid.ItsValue.ToString();
                        break;
                    case WiFiEvents.EssidAdded:       // This description is the same for all these cases.
                    case WiFiEvents.EssidMissingEvent:
                    case WiFiEvents.EssidRemoved:
                        // Uses the first ESSID's name, or null when the list is empty.
                        ItsDescription = _essids.FirstOrDefault()?.ItsName;
                        break;
                    case WiFiEvents.Client5G2GRoamEvent:
                        RaisePropertyChanged("Client devices are roaming from the 5 GHz to the 2.4 GHz.");
                        ItsDescription = _clients.FirstOrDefault().ItsDeviceInfo.ItsName;
                        break;   
                    // Any other event leaves ItsDescription null until a caller sets it.
                    default:
                        break;
                }
            }
        }

        #endregion

        #region DefaultDescriptionHandling

        private WiFiEventSeverity GetEventSeverity(WiFiEvents thisEvent)
        {
            // For example, BssidMissingEvent maps to Critical, while BssidAdded falls to the
            // default and maps to Informational.
            switch (thisEvent)
            {
                case WiFiEvents.BssidChannelWidthHigherEvent:
                    return WiFiEventSeverity.NetworkSevere;
                case WiFiEvents.BssidMissingEvent:
                case WiFiEvents.EssidMissingEvent:
                    return WiFiEventSeverity.Critical;
                default:
                    return WiFiEventSeverity.Informational;
            }
        }
        #endregion
    }
}
