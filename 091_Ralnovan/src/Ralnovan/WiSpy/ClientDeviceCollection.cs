using System;
using System.Collections;
using System.Collections.Generic;

using Ralnovan.WiSpy.Devices;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Client collection
    /// </summary>
    public class ClientDeviceCollection : IEnumerable<NetWiSpy>
    {
        /// <summary>
        /// Internal device collection
        /// </summary>
        private Hashtable _deviceList;

        /// <summary>
        /// constructor
        /// </summary>
        public ClientDeviceCollection()
        {
            // Keys are the boxed uint NetId; lookups must pass a uint, since a boxed int with the
            // same value compares as a different key.
            _deviceList = new Hashtable();
        }

        /// <summary>
        /// Number of devices in the list
        /// </summary>
        public int Count
        {
            get
            {
                // Every member locks on this instance, so outside code that locks the collection
                // can block these calls.
                lock (this)
                {
                    return _deviceList.Count;
                }
            }
        }

        /// <summary>
        /// Determine whether an id is in the list
        /// </summary>
        /// <param name="id">Net id</param>
        /// <returns></returns>
        public bool Contains(uint id)
        {
            // Reads without the lock, so the answer can change before the caller acts on it.
            return _deviceList.Contains(id);
        }

        /// <summary>
        /// Add device to the list
        /// </summary>
        /// <param name="device">Device</param>
        /// <returns></returns>
        public bool Add(NetWiSpy device)
        {
            bool result = false;

            lock (this)
            {
                // A second device with an existing NetId is refused and Add returns false; the
                // first entry stays.
                if (!(_deviceList.Contains(device.NetId)))
                {
                    _deviceList.Add(device.NetId, device);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// remove an entry from the list
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Remove(uint id)
        {
            lock (this)
            {
                // Removing an absent id does nothing, and Remove still returns true, so the result
                // cannot show whether anything was removed.
                _deviceList.Remove(id);
                return true;
            }
           
        }

        /// <summary>
        /// Indexed property
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NetWiSpy this[uint id]
        {
            get
            {
                lock (this)
                {
                    // An unknown id gives null rather than an exception.
                    return (NetWiSpy)_deviceList[id];
                }
            }
        }

        /// <summary>
        /// Gets the enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            lock (this)
            {
                // The lock only covers creating the enumerator; an Add or Remove during the loop
                // still makes the enumeration throw.
                return _deviceList.Values.GetEnumerator();
            }
        }

        #region IEnumerable<NetWiSpy> Members

        /// <summary>
        /// Casts each stored value to NetWiSpy, which Add guarantees since it takes only NetWiSpy.
        /// </summary>
        IEnumerator<NetWiSpy> IEnumerable<NetWiSpy>.GetEnumerator()
        {
            foreach (NetWiSpy device in this)
            {
                yield return device;
            }
        }

        #endregion
    }
}
