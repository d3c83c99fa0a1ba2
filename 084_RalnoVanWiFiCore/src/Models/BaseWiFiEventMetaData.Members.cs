using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class BaseWiFiEventMetaData
    {
        // Names the event lists and the event graph (066) read the event by.
        public bool IsClient => ItsClientEventFlag;
        public List<IBssidDetails> BssidDetails => ItsBssidList;
        public DateTime TimeStamp => ItsDateTime;
        public List<IClientDetails> ItsClients => ItsClientList;
        public List<IBssidDetails> ItsBssids => ItsBssidList;
        public List<IEssidDetails> ItsEssids => ItsEssidList;
        public WiFiEventSeverity ItsSeverity => ItsEventSeverity;
        public WiFiEventTypes ItsPacketMetaType => ItsEventType;

        /// <summary>
        /// What an event is about, by its name: a BSSID, a network (ESSID), the channel, or a
        /// client; capture events are about none of them.
        /// </summary>
        private WiFiEventTypes GetEventType(WiFiEvents thisEvent)
        {
            switch (thisEvent)
            {
                case WiFiEvents.BssidAdded:
                case WiFiEvents.BssidRemoved:
                case WiFiEvents.BssidMissingEvent:
                case WiFiEvents.BssidChannelWidthHigherEvent:
                case WiFiEvents.BssidAuthWeakenedEvent:
                    return WiFiEventTypes.Bssid;
                case WiFiEvents.EssidAdded:
                case WiFiEvents.EssidRemoved:
                case WiFiEvents.EssidMissingEvent:
                    return WiFiEventTypes.Network;
                case WiFiEvents.ChannelAirtimeExceeds:
                case WiFiEvents.HighChannelOverlap:
                    return WiFiEventTypes.Channel;
                case WiFiEvents.None:
                case WiFiEvents.CaptureBoundaryRangeEvents:
                case WiFiEvents.SweepDevicePacketProcess:
                    return WiFiEventTypes.None;
                default:
                    return WiFiEventTypes.Client;
            }
        }
    }
}
