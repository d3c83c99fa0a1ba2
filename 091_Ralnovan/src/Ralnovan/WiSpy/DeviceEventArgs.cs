using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Implements an object used for device events.
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        private Device _device;

        /// <summary>
        /// Gets the associated <see cref="Device"/> for this event argument.
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// The device is stored as given; null is not checked.
        /// </summary>
        public DeviceEventArgs(Device device)
        {
            _device = device;
        }
    }
}
