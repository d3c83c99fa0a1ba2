/*
 * Event data naming a SweepDevice and a configuration id.
 */
using System;
namespace RalnoVan.WiSpy
{
    public sealed class DeviceManagerEventArgs : EventArgs
    {
        /// <summary>
        /// Passes id 0, which marks the active device.
        /// </summary>
        public DeviceManagerEventArgs(SweepDevice sweepDevice)
            : this(0, sweepDevice)
        {
            
        }
        /// <summary>
        /// non-zero id for persisted device, 0 for active device
        /// </summary>
        public DeviceManagerEventArgs(int configId, SweepDevice sweepDevice)
        {
            ItsConfigId = configId;
            ItsSweepDevice = sweepDevice;
        }

        /// <summary>
        /// Both setters are private, so the values are fixed once constructed.
        /// </summary>
        public int ItsConfigId { get; private set; }
        public SweepDevice ItsSweepDevice { get; private set; }
    }
}
