using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Model.WiSpy
{
    /// <summary>
    /// Modeled after a List of Device, allows iteration,
    /// adding, removing, count, etc.
    /// </summary>
    public sealed class DeviceCollection : IEnumerable<Device>
    {
        /// <summary>
        /// Wrapped list; no public setter, so all changes go through Add and Remove, which keeps
        /// the set free of duplicates.
        /// </summary>
        private List<Device> _deviceList = new List<Device>();

        public DeviceCollection()
        {
        }

        public int Count
        {
            get
            {
                return _deviceList.Count;
            }
        }

        public Device this[int index]
        {
            get
            {
                return _deviceList[index];
            }
        }

        // GetEnumerator for IEnumerable required methods. Calls
        // the same method on the real object, _deviceList.
        public IEnumerator<Device> GetEnumerator()
        {
            return _deviceList.GetEnumerator();
        }

        // IEnumerator explicit interface member required.
        // See IEnumerable(Of T):
        // https://msdn.microsoft.com/en-us/library/9eekhta0(v=vs.110).aspx
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        /// <summary>
        /// Returns false and leaves the list unchanged when an equal device is already present;
        /// duplicates are detected by Device equality, not by id.
        /// </summary>
        public bool Add(Device device)
        {
            bool success = false;

            if (!_deviceList.Contains(device))
            {
                _deviceList.Add(device);
                success = true;
            }
            
            return success;
        }

        /// <summary>
        /// Returns false when the device is not present; removes only the first equal entry, which
        /// is the only one because Add rejects duplicates.
        /// </summary>
        public bool Remove(Device device)
        {
            return _deviceList.Remove(device);
        }

        /// <summary>
        /// Returns null when no device matches; throws if matchFunction is null.
        /// </summary>
        public Device Find(Predicate<Device> matchFunction)
        {
            return _deviceList.Find(matchFunction);
        }

        public bool Contains(Device device)
        {
            return _deviceList.Contains(device);
        }
    }
}
