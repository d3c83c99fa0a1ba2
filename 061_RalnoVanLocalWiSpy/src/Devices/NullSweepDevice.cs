/*
 * Provides a null-object ISweepDevice whose single shared instance is handed out when no real
 * device is present, so callers can use device members without null checks.
 */
using System;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.WiSpy.Devices
{
    public class NullSweepDevice : ISweepDevice
    {
        private static readonly DeviceIdentifier NullIdentifier = new DeviceIdentifier();
        private static readonly DeviceConfig NullConfig = new DeviceConfig();
        /// <summary>
        /// Mutable public static field; the device manager returns this instance as its fallback
        /// active device.
        /// </summary>
        public static ISweepDevice ItsNullDevice = new NullSweepDevice();
        private EventHandler<EventPayload<ISweepDevice>> _sweepDeviceConfigFailHandler;

        public event EventHandler<EventPayload<ISweepDevice>> SweepDeviceConfigFailHandler;

        public IDeviceConfig ItsDeviceConfig { get; set; }
        public IDeviceConfig ItsPingPongConfig { get; set; }
        public DeviceIdentifier ItsDeviceIdentifier { get; set; }
    } // class NullSweepDevice
}
