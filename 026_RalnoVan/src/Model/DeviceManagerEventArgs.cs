using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// Represents the data associated with a device connection or disconnection event. 
    /// </summary>
    public sealed class DeviceManagerEventArgs : EventArgs
    {
        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceManagerEventArgs"/> class.
        /// </summary>
        /// <param name="device">The added or removed device.</param>
		public DeviceManagerEventArgs(Device device) : this(0, device)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceManagerEventArgs"/> class.
        /// </summary>
        /// <param name="configId">The configuration id.</param>
        /// <param name="device">The added or removed device.</param>
		public DeviceManagerEventArgs(int configId, Device device)
        {
            MyConfigId = configId;
            MyDevice = device;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the configId that was added or removed.
        /// </summary>
        /// <value>The config id.</value>
        public int MyConfigId { get; private set; }

        /// <summary>
        /// Gets the device that was added or removed.
        /// </summary>
        /// <value>The device.</value>
		public Device MyDevice { get; private set; }
        #endregion
    }
}
