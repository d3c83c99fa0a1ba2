/*
 * Declares the SweepDevice state: the active configuration, a squelch processor, the device
 * identifier, level arrays, a cancellation source and a configuration-failure event. The
 * active-config setter records a SweepDeviceConfig whenever a PingPongDeviceConfig replaces it.
 */
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Exceptions;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Wifi.Models;
using RalnoVan.WiSpy.WiSpyAir.Models;
using RalnoVan.WiSpy.WiSpyAir.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SweepDevices
{
    internal sealed partial class SweepDevice : ISweepDevice, IDisposable
    {
        private byte ItsSquelchPercentage;
        private byte ItsPingPingSweepsCounter;
        /// <summary>
        /// Tuple keys compare by value, so two separately built pairs of equal floats find the same
        /// entry.
        /// </summary>
        private Dictionary<Tuple<float, float>, int> ItsCachedStarStopFrequenciesList;
        private ushort ItsSequenceNumber;
        private bool ItsWasParsedFlag;

        protected WiSpyAirSquelchDataProcessor squelchProcessor;

        protected IDeviceConfig activeConfig;
        private List<IDeviceConfig> ItsDeviceConfigSets;
        public IDeviceConfig ItsDeviceConfig
        {
            get { return this.activeConfig; }
            set
            {
                // IDeviceConfig is an interface, so this is a reference comparison, and assigning
                // the same instance again does nothing.
                if (this.activeConfig != value)
                {
                    // For example, with sweep config A active, assigning ping-pong config P stores
                    // A in ItsDeviceConfigSets and makes P active; no other kind of switch stores
                    // anything.
                    if (this.activeConfig is SweepDeviceConfig && value is PingPongDeviceConfig)
                    {
                        if (this.ItsDeviceConfigSets == null)
                        {
                            this.ItsDeviceConfigSets = new List<IDeviceConfig>();
                        }
                        // This check keeps A from being listed twice when the device moves from A
                        // to a ping-pong config more than once.
                        if (!this.ItsDeviceConfigSets.Contains(this.activeConfig))
                        {
                            this.ItsDeviceConfigSets.Add(this.activeConfig);
                        }
                    }
                    this.activeConfig = value;
                }
            }
        }

        public IDeviceConfig ItsPingPongConfig { get; set; }

        private bool ItsDeviceConfigSetUpFlag;

        protected DeviceIdentifier deviceIdentifier;
        public DeviceIdentifier ItsDeviceIdentifier
        {
            get { return this.deviceIdentifier; }
        }

        protected int[] levels;
        protected int[] sweepLevels;

        protected WiSpyAirDevice wiSpyDevice;

        /// <summary>
        /// Raises the failure event with a payload carrying this device and the arguments, and does
        /// nothing when there are no subscribers.
        /// </summary>
        void onSweepDeviceConfigFail(SweepDeviceConfigFailEventArgs e)
        {
            if (this.SweepDeviceConfigFailHandler != null)
            {
                this.SweepDeviceConfigFailHandler(this, new EventPayload<ISweepDevice>(this, e));
            }
        }
        public event EventHandler<EventPayload<ISweepDevice>> SweepDeviceConfigFailHandler;

        protected CancellationTokenSource cancellationSource;
    }
}
