using System;
using System.Windows.Forms;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Implements <see cref="IDeviceMonitor"/> and <see cref="NativeWindow"/> implementing a base.
    /// </summary>
    /// <remarks>Provides a base class for monitoring device status.</remarks>
    public abstract class DeviceMonitor : NativeWindow, IDeviceMonitor
    {
        private IDeviceManager _manager = null;
        private IDeviceFilter _filter = null;

        /// <summary>
        /// Start monitoring devices.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Stop monitoring devices.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// The main device manager.
        /// </summary>
        public IDeviceManager Manager
        {
            get { return _manager; }
        }

        /// <summary>
        /// A device filter, used to filter out device that are not applicable.
        /// </summary>
        public IDeviceFilter Filter
        {
            get { return _filter; }
            set
            {
                if (null == value)
                    throw new ArgumentNullException("Invalid filter object.");

                _filter = value;
            }
        }

        /// <summary>
        /// Initialize the <see cref="DeviceMonitor"/> object.
        /// </summary>
        /// <param name="manager">A device manager.</param>
        /// <param name="filter">A device filter</param>
        public DeviceMonitor(IDeviceManager manager, IDeviceFilter filter)
        {
            if (null == manager)
                throw new ArgumentNullException("Device monitor must " +
                    "have a valid device manager.");

            _manager = manager;

            if (null == filter)
                throw new ArgumentNullException("Device monitor must " +
                    "have a valid filter.");

            _filter = filter;

            // NativeWidow object needs a handle, create it here
            CreateParams p = new CreateParams();
            base.CreateHandle(p);
        }

    }
}
