/*
 * Event data for a device insertion or removal: the state, a path and the ISweepDevice involved.
 * Any holder can set the state and the device, but the path setter is private.
 */
using System;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.SweepDeviceBase
{
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Unknown is the first member, so a fresh instance reports Unknown until the state is set.
        /// </summary>
        public enum DeviceInsertionState { Unknown, Inserted, Removed };
        private DeviceInsertionState _itsDeviceInsertionState;
        private string _itsPath;
        private ISweepDevice _itsSweepDevice;

        public DeviceInsertionState ItsDeviceInsertionState
        {
            get { return _itsDeviceInsertionState; }
            set { _itsDeviceInsertionState = value; }
        }
        public string ItsPath
        {
            get { return _itsPath; }
            private set
            {
                _itsPath = value;
            }
        }
        public ISweepDevice ItsSweepDevice
        {
            get { return _itsSweepDevice; }
            set
            {
                _itsSweepDevice = value;
            }
        }
    }
}
