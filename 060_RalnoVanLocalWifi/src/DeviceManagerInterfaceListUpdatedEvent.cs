/*
 * Declares a payload-less event that signals that the Wi-Fi device manager's cached adapter list
 * has changed.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Local.Wifi
{
    public class DeviceManagerInterfaceListUpdatedEvent : BaseEvent<EventArgs> { }
}
