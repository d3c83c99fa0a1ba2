using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Event args for Disconnect event
    /// </summary>
    public class NetworkClientDisabledEventArgs : EventArgs
    {
        /// <summary>
        /// network device
        /// </summary>
        private Device _device;

        /// <summary>
        /// Network device
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }


        /// <summary>
        /// Constructor which takes a network device
        /// </summary>
        /// <param name="device">Network device</param>
        public NetworkClientDisabledEventArgs(Device device)
        {
            // A null device is not rejected, so handlers should still check Device before use.
            _device = device;
        }

        /// <summary>
        /// Leaves Device null, for a disconnect that cannot be tied to one device.
        /// </summary>
        public NetworkClientDisabledEventArgs()
        {
            _device = null;
        }
    }
}
