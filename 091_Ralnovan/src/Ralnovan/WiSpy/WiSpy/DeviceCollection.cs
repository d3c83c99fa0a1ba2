using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiSpy;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy.WiSpy
{
    /// <summary>
    /// Allows controlling multiple WiSpyDevices, and keep track of what's been added.
    /// Supports foreach enumeration.
    /// Mostly an ordered set of devices.
    /// </summary>
    public sealed class DeviceCollection : System.Collections.Generic.IEnumerable<SweepDevice>
    {
        /// <summary>
        /// Order of adding is kept, and duplicates are refused by Add.
        /// </summary>
        private List<SweepDevice> _deviceList = new List<SweepDevice>();

        public DeviceCollection() { }

        /// <summary>
        /// Count up the WiSPys in the array'o'convenience.
        /// </summary>
        public int Count
        {
            get { return _deviceList.Count; }
        }

        /// <summary>
        /// Gets the device at the specified index
        /// </summary>
        /// <param name="index">The index in the collection of the desired device.</param>
        /// <returns>The SweepDevice at the given index.</returns>
        public SweepDevice this[int index]
        {
            get { return _deviceList[index]; }
        }

        /// <summary>
        /// Add a WiSPy device
        /// </summary>
        /// <param name="sweepDevice">The device to add to the collection</param>
        public bool Add(SweepDevice sweepDevice)
        {
            bool isAdded = false;

            // Duplicates are found with Contains, which uses SweepDevice's Equals, so this is a
            // linear scan.
            if (!_deviceList.Contains(sweepDevice))
            {
                _deviceList.Add(sweepDevice);
                isAdded = true;
            }

            // Returns false when the device was already present, and the list is left unchanged.
            return isAdded;
        }

        public bool Contains(SweepDevice sweepDevice)
        {
            return _deviceList.Contains(sweepDevice);
        }

        public SweepDevice Find(Predicate<SweepDevice> matchFunction)
        {
            // Returns null when no device matches.
            return _deviceList.Find(matchFunction);
        }

        public IEnumerator<SweepDevice> GetEnumerator()
        {
            return _deviceList.GetEnumerator();
        }

        public bool Remove(SweepDevice sweepDevice)
        {
            return _deviceList.Remove(sweepDevice);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
