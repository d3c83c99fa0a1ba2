/*
 * Declares a payload-less event that WifiDeviceManager publishes when a scan stops.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Local.Wifi
{
    public class WifiScanStopEvent : BaseEvent<EventArgs> { }
}
