using System.Collections;
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The names the view-state event filter (TonicViewStateWiFiEventsProvider) reads a Wi-Fi event and its devices
    /// by, over the members the built event model holds.
    /// </summary>
    internal static class TonicViewStateWiFiEventsNames
    {
        extension(BaseWiFiEventMetaData wiFiEvent)
        {
            /// <summary>
            /// What the event changed, by its name: a network, access point or client first heard is FoundNew, a
            /// client's association, roam or disassociation ChangeAssociation, any other event Device. The model keeps
            /// no counts, so no event is a Count change.
            /// </summary>
            public WiFiChangeType WiFiChangeType
            {
                get
                {
                    switch (wiFiEvent.ItsWiFiEvent)
                    {
                        case WiFiEvents.BssidAdded:
                        case WiFiEvents.EssidAdded:
                        case WiFiEvents.ClientDiscovered:
                            return WiFiChangeType.FoundNew;
                        case WiFiEvents.Associated:
                        case WiFiEvents.Reassociated:
                        case WiFiEvents.Roamed:
                        case WiFiEvents.AssumedRoam:
                        case WiFiEvents.Disassociated:
                            return WiFiChangeType.ChangeAssociation;
                        default:
                            return WiFiChangeType.Device;
                    }
                }
            }

            /// <summary>
            /// The model keeps no change before the event's own: none.
            /// </summary>
            public WiFiChangeType? PreviousWiFiChangeType => null;

            /// <summary>
            /// The devices the event is about, by its kind: its clients, access points or networks.
            /// </summary>
            public IEnumerable Devices
            {
                get
                {
                    switch (wiFiEvent.ItsEventType)
                    {
                        case WiFiEventTypes.Bssid:
                            return wiFiEvent.ItsBssidList;
                        case WiFiEventTypes.Network:
                            return wiFiEvent.ItsEssidList;
                        default:
                            return wiFiEvent.ItsClientList;
                    }
                }
            }
        }

        extension(ScanningStateModel scanningStateModel)
        {
            public IClientDetails SelectedClientDetails => scanningStateModel.ItsSelectedClient;
            public IBssidDetails SelectedBssidDetails => scanningStateModel.ItsSelectedBssid;
            public IEssidDetails SelectedEssidDetails => scanningStateModel.ItsSelectedEssid;
        }

        extension(IClientDetails client)
        {
            public ulong ClientId => client.ItsMacAddress.AsUint64;
            public IBssidDetails AttachedDevice => client.ItsBssidDetails;
        }

        extension(IBssidDetails bssid)
        {
            public IMacAddress Bssid => bssid.ItsMacAddress;
        }

        extension(IMacAddress address)
        {
            public ulong Long => address.AsUint64;
        }

        extension(IEssidDetails essid)
        {
            public string Ssid => essid.ItsSsid;
        }
    }
}
