using System;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.SweepDevice.Configs
{
    /// <summary>
    /// Raised by the hardware configuration view when a user configuration is saved or deleted.
    /// </summary>
    public class ConfigurationListChangedEventArgs : EventArgs
    {
        public ConfigurationListChangedEventArgs(IDeviceConfig config)
        {
            ItsConfig = config;
        }

        /// <summary>
        /// The configuration saved or deleted
        /// </summary>
        public IDeviceConfig ItsConfig { get; private set; }
    }
}
