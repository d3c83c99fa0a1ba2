/*
 * Event data from a device manager that pairs a session with a device configuration. Any holder
 * can set the session, but the configuration setter is private, so outside code can only read it.
 */
using System;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.SweepDeviceBase
{
    public class DeviceManagerEventArgs : EventArgs
    {
        private ISessionInfo _itsSessionInfo;
        private IDeviceConfig _itsDeviceConfig;

        public ISessionInfo ItsSessionInfo
        {
            get { return _itsSessionInfo; }
            set { _itsSessionInfo = value; }
        }
        /// <summary>
        /// DeviceConfig for the SweepDevice associated with this event
        /// </summary>
        public IDeviceConfig ItsDeviceConfig
        {
            get { return _itsDeviceConfig; }
            private set { _itsDeviceConfig = value; }
        } 
    }
}
