/*
 * Acts as a do-nothing sweep device for when no hardware is available. Getters hand back fixed
 * numbers or shared static defaults, and setters call EK() without storing the value, so reads
 * after a write still return the defaults. One shared instance is exposed through ItsNullDevice.
 */
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.Resources;
using RalnoVan.Diagnostics.Extensions;
using System;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.SweepDevice.Devices
{
    /// <summary>
    /// Null-object used when no sweep device is available. This device will do nothing.
    /// </summary>
    public partial class NullSweepDevice : ISweepDevice
    {
        /// <summary>
        /// Static, so every NullSweepDevice reports the same identifier and config objects.
        /// </summary>
        private static readonly DeviceIdentifier _identifier = new DeviceIdentifier();
        private static readonly DeviceConfig _config = new DeviceConfigAuto();

        public static ISweepDevice ItsNullDevice = typeof(NullSweepDevice).Instance<ISweepDevice>();

        /// <summary>
        /// Backing delegate for the event; the add and remove accessors combine subscribers into
        /// it.
        /// </summary>
        private EventHandler<EventPayload<ISweepDevice>> _configFailHandler;

        public event EventHandler<EventPayload<ISweepDevice>> SweepDeviceConfigFailHandler
        {
            add
            {
                _configFailHandler += value;
            }
            remove
            {
                _configFailHandler -= value;
            }
        }

        /// <summary>
        /// Offset 0 and resolution 1.0 dBm are fixed and do not depend on any config that was
        /// assigned.
        /// </summary>
        public float ItsAmplitudeOffsetDbm
        {
            get
            {
                return 0F;
            }
        }

        public float ItsAmplitudeResolutionDbm
        {
            get
            {
                return 1.0F;
            }
        }

        public IDeviceConfig ItsDeviceConfig
        {
            get
            {
                return _config;
            }
            // The value is dropped, so the getter keeps returning the static default config.
            set
            {
                EK();
            }
        }

        public IDeviceConfig ItsPingPongConfig
        {
            get
            {
                return _config;
            }
            set
            {
                EK();
            }
        }

        public DeviceIdentifier ItsDeviceIdentifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                EK();
            }
        }
    }
}
