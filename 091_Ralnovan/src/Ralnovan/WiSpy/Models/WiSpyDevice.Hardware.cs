using System;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Models
{
    public abstract partial class WiSpyDevice
    {
        /// <summary>
        /// Not raised: a Wi-Spy device hands its sweeps only through the blocking collection given
        /// to StartScanningAsync.
        /// </summary>
        public event EventHandler<EventPayload<ISweepDevice>> SweepDataUpdated
        {
            add { }
            remove { }
        }

        public HardwareVersion ItsHardwareVersion => DeviceIdentifier.ItsHardwareVersion;

        public IDeviceCapabilities ItsDeviceCapabilities => DeviceParameterFactory.GetCapabilitiesForHwVersion(ItsHardwareVersion);

        /// <summary>Stops scanning and closes the device.</summary>
        public virtual void Dispose()
        {
            StopScanning();
            Close();
        }
    }
}
