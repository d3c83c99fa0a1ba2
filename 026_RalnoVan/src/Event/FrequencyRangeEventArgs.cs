using System;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Event
{
    /// <summary>
    /// A frequency range (MHz) picked on a view, with the device configuration it belongs to when there is one.
    /// </summary>
    public class FrequencyRangeEventArgs : EventArgs
    {
        public FrequencyRangeEventArgs(float startFrequency, float stopFrequency, IDeviceConfig deviceConfig = null)
        {
            StartFrequency = startFrequency;
            StopFrequency = stopFrequency;
            DeviceConfig = deviceConfig;
        }

        public float StartFrequency { get; private set; }

        public float StopFrequency { get; private set; }

        public IDeviceConfig DeviceConfig { get; private set; }

        public float ItsLowerFrequencyMhz => StartFrequency;

        public float ItsUpperFrequencyMhz => StopFrequency;
    }
}
