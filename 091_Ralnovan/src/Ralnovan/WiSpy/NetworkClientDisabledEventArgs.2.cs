using System;

namespace RalnoVan.WiSpy
{
    /// <summary>
	/// Arguments for when an event regards a specific server/connection.
	/// </summary>
	public class NetworkClientDisabledEventArgs : EventArgs
	{
		private Device _device;
		/// <summary>
		/// Gets the device that raised the event.
		/// </summary>
		public Device Device
		{
			get { return _device; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="device">Device representing the relevant server/connection.</param>
		public NetworkClientDisabledEventArgs(Device device)
		{
			_device = device;
		}

        /// <summary>
        /// Fake constructor to allow net connect status event with empty device.
        /// </summary>
        public NetworkClientDisabledEventArgs()
        {
            // The Device property is null in this form, so handlers must check it before use.
            _device = null;
        }
	}
}
