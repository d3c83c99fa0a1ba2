using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// Internal storage for what happens when a device has been removed from or added to the device manager
    /// </summary>
    public sealed class DeviceEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEventArgs"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public DeviceEventArgs(Device device)
        {
            // Set by discovery events; MyPath stays null here.
            MyDevice = device;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEventArgs"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public DeviceEventArgs(string path)
        {
            // Set by removal events, where only the path is known; MyDevice stays null.
            MyPath = path;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>The device.</value>
        public Device MyDevice { get; private set; }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>path to the HID device</value>
        public string MyPath{ get; private set; }
        #endregion
    }
}
