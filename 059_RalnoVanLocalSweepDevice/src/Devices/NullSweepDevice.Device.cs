using System;
using System.Collections.Concurrent;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.SweepDevice.Devices
{
    /// <summary>
    /// The rest of the null device: it has no hardware, no limits, never sweeps and holds nothing to
    /// release.
    /// </summary>
    public partial class NullSweepDevice
    {
        public event EventHandler<EventPayload<ISweepDevice>> SweepDataUpdated;

        public HardwareVersion ItsHardwareVersion
        {
            get
            {
                return HardwareVersion.NoHardware;
            }
        }

        public IDeviceCapabilities ItsDeviceCapabilities
        {
            get
            {
                return null;
            }
        }

        public void StartScanningAsync(BlockingCollection<SweepDataEventArgs> sweepDataBlockingCollection, bool forceStart = false)
        {
        }

        public void StopScanning()
        {
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// What a setter of the null device does with the value: nothing (the getters keep returning the
        /// shared instances).
        /// </summary>
        private static void EK()
        {
        }
    }
}
