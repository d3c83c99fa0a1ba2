using System.Collections;
using System;
using RalnoVan.WiSpy.Devices;
using System.Collections.Generic;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// **Specialized collection class** for accessing network device collection in a
    /// collection like manner.  
    /// </summary>
    public class ClientDeviceCollection : IEnumerable<NetWiSpy>
    {
        private Hashtable _deviceList;

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        public ClientDeviceCollection()
        {
            _deviceList = new Hashtable();
        }

        /// <summary>
        /// Gets the number of devices in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                int ret;

                lock (this)
                {
                    ret = _deviceList.Count;
                }

                return ret;
            }
        }

        /// <summary>
        /// Determines whether the element is present in the collection.
        /// </summary>
        /// <param name="Id">The id of the element.</param>
        /// <returns>True if the element is in the collection; otherwise False.</returns>
        public bool Contains(uint id)
        {
            // Reads without the lock used elsewhere in this class.
            return _deviceList.Contains(id);
        }

        /// <summary>
        /// Adds a specified device to the collection.
        /// </summary>
        /// <param name="value">The device to add.</param>
        /// <returns>True if the device is added; otherwise, False.</returns>
        public bool Add(NetWiSpy device)
        {
            bool result = false;

            lock (this)
            {
                // Keyed by NetId, so a second device with the same id is turned away and false is
                // returned.
                if (!_deviceList.Contains(device.NetId))
                {
                    _deviceList.Add(device.NetId, device);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// **Removes** the specified device from the collection.
        /// </summary>
        /// <param name="Id">The device id to remove.</param>
        /// <returns>Always returns true.</returns>
        public bool Remove(uint id)
        {
            bool result;

            lock (this)
            {
                // Removing an absent id is not an error, so the result is always true.
                _deviceList.Remove(id);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Gets the Network Device specified by a key.
        /// </summary>
        /// <param name="Id">The key of the collection element to locate.</param>
        /// <returns>The element with the specified key.</returns>
        public NetWiSpy this[uint id]
        {
            get
            {
                NetWiSpy device;

                lock (this)
                {
                    // A missing id returns null.
                    device = (NetWiSpy)_deviceList[id];
                }

                return device;
            }
        }

        /// <summary>
        /// Gets an enumerator for the collection.
        /// </summary>
        /// <returns>Enumerator object.</returns>
        public IEnumerator GetEnumerator()
        {
            IEnumerator enumerator;
            
            lock(this)
            {
                // This enumerator reads the live table and can throw if it changes while
                // iterating.
                enumerator = _deviceList.Values.GetEnumerator();
            }

            return enumerator;
        }

        IEnumerator<NetWiSpy> IEnumerable<NetWiSpy>.GetEnumerator()
        {
            // Takes a copy under the lock, so a typed foreach is unaffected by later changes.
            List<NetWiSpy> devices = new List<NetWiSpy>();

            lock (this)
            {
                foreach (NetWiSpy device in _deviceList.Values)
                {
                    devices.Add(device);
                }
            }

            return devices.GetEnumerator();
        }
    }
}
