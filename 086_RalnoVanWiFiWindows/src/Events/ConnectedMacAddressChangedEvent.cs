/*
 * Event type carrying an IMacAddress payload through the generic BaseEvent, adding no members of
 * its own.
 */
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Windows.Events
{
    public class ConnectedMacAddressChangedEvent : Infrastructure.Events.BaseEvent<IMacAddress> { }
}
