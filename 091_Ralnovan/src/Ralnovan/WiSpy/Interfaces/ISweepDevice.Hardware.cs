using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Models;
using System;

namespace RalnoVan.WiSpy.Interfaces
{
    public partial interface ISweepDevice
    {
        /// <summary>
        /// Model of the analyzer, as read from its identifier.
        /// </summary>
        HardwareVersion ItsHardwareVersion { get; }

        /// <summary>
        /// Frequency and filter limits of the analyzer; null for a model with no known limits.
        /// </summary>
        IDeviceCapabilities ItsDeviceCapabilities { get; }

        /// <summary>
        /// Raised by devices that publish each finished sweep themselves rather than only through the
        /// blocking collection handed to StartScanningAsync.
        /// </summary>
        event EventHandler<EventPayload<ISweepDevice>> SweepDataUpdated;
    }
}
