/*
 * Declares a payload-less event that WifiDeviceManager publishes when a scan starts.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Local.Wifi
{
    public class WifiScanStartEvent : BaseEvent<EventArgs> { }
}
