/*
 * Event arguments that pair one finished sweep with the device configuration it came from. Both
 * values are fixed at construction because the setters are private, and neither is checked for
 * null.
 */
using System;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Models
{
    public class SweepDataEventArgs : EventArgs
    {
        private IDeviceConfig _deviceConfig;
        private SweepData _sweepData;

        public SweepDataEventArgs(SweepData sweepData, IDeviceConfig deviceConfig)
        {
            this.ItsSweepData = sweepData;
            this.ItsDeviceConfig = deviceConfig;
        }

        public IDeviceConfig ItsDeviceConfig
        {
            get { return _deviceConfig; }
            private set { _deviceConfig = value; }
        }

        public SweepData ItsSweepData
        {
            get { return _sweepData; }
            private set { _sweepData = value; }
        }
    }
}
