/*
 * A list of Device objects, guarded by a lock, that rejects duplicates. Every member locks on the
 * collection instance, so each single call is atomic but a sequence such as Contains then Add is
 * not. Enumeration walks a copy made under the lock, so a foreach sees a fixed snapshot and is not
 * disturbed by a concurrent Add or Remove.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiSpy;
 
namespace Ralnovan.WiSpy
{
    public class DeviceCollection : IEnumerable<Device>
    {
        private List<Device> _deviceList = new List<Device>();

        /// <summary>
        /// Gets number of items in collections.
        /// </summary>
        public int Count
        {
            get
            {
                lock (this)
                {
                    return _deviceList.Count;
                }
            }
        }

        /// <summary>
        /// Gets item from collections at given index.
        /// </summary>
        /// <param name="index">Item index in collection.</param>
        /// <returns></returns>
        public Device this[int index]
        {
            get
            {
                lock (this)
                {
                    // An index outside 0 to Count-1 throws ArgumentOutOfRangeException, and Count
                    // may change between reading it and indexing.
                    return _deviceList[index];
                }
            }
        }

        /// <summary>
        /// Gets enumerator required for foreach loop.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Device> GetEnumerator()
        {
            lock (this)
            {
                // The copy is taken while the lock is held; changes made after this point are not
                // seen by the returned enumerator.
                return (IEnumerator<Device>)new List<Device>(_deviceList).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds item to collection if item was not already present.
        /// </summary>
        /// <param name="device">Item to be added.</param>
        /// <returns>True if item was added to collection, false if it was already present.</returns>
        public bool Add(Device device)
        {
            bool res = false;
            lock (this)
            {
                // Duplicates are detected by List.Contains with the default equality of Device, so
                // two equal devices count as one.
                if (!_deviceList.Contains(device))
                {
                    _deviceList.Add(device);
                    res = true;
                }
            }

            return res;
        }
        /// <summary>
        /// Removes item from collection if it is present.
        /// </summary>
        /// <param name="device"></param>
        /// <returns>True if item was removed, false otherwise.</returns>
        public bool Remove(Device device)
        {
            lock (this)
            {
                return _deviceList.Remove(device);
            }
        }

        public Device Find(Predicate<Device> matchFunction)
        {
            lock (this)
            {
                // Returns null when nothing matches; the predicate runs while the lock is held.
                return _deviceList.Find(matchFunction);
            }
        }

        /// <summary>
        /// Determines if item is part of the collection.
        /// </summary>
        /// <param name="device">Item to be tested.</param>
        /// <returns>True if item is available in the collection, false otherwise.</returns>
        public bool Contains(Device device)
        {
            lock (this)
            {
                return _deviceList.Contains(device);
            }
        }
    }
}
