using RalnoVan.Infrastructure.Events;
using System;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.Model.Interface;
using RalnoVan.Controller;

namespace RalnoVan.SweepDeviceBase.Events
{
    /// <summary>
    /// A sweep device event will contain a device that was found/initialized during the scanning.
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        #region public properties

        /// <summary>
        /// Unknown is the default value when the state is not set.
        /// </summary>
        public enum DeviceInsertionState
        {
            Unknown,
            Inserted,
            Removed
        }

        public DeviceInsertionState ItsDeviceInsertionState { get; set; }

        /// <summary>
        /// Set only by the path constructor; null when the device constructor is used.
        /// </summary>
        public string ItsPath { get; private set; }

        /// <summary>
        /// Null when the path constructor is used, so handlers must check which of the two is set.
        /// </summary>
        public ISweepDevice ItsSweepDevice { get; set; }

        #endregion public properties

        #region constructors

        public DeviceEventArgs(ISweepDevice sweepDevice)
        {
            ItsSweepDevice = sweepDevice;
        }

        public DeviceEventArgs(string path)
        {
            ItsPath = path;
        }

        #endregion constructors
    }

    /// <summary>
    /// A device manager event will contain a device from the device manager and its session info.
    /// </summary>
    public class DeviceManagerEventArgs : EventArgs
    {
        #region public properties

        /// <summary>
        /// Fixed at construction, while the session info can be replaced by handlers.
        /// </summary>
        public IDeviceConfig ItsDeviceConfig { get; private set; }

        public ISessionInfo ItsSessionInfo { get; set; }

        #endregion public properties

        #region constructors

        /// <summary>
        /// Defaults to the shared NULL session instead of null, so handlers can read session fields
        /// before a real session is attached.
        /// </summary>
        public DeviceManagerEventArgs(IDeviceConfig deviceConfig)
            : this(Models.SweepDeviceSessionInfo.NULL, deviceConfig)
        {
        }

        public DeviceManagerEventArgs(
            ISessionInfo sessionInfo, IDeviceConfig sweepDevice)
        {
            ItsSessionInfo = sessionInfo;
            ItsDeviceConfig = sweepDevice;
        }

        #endregion constructors
    }

    /// <summary>
    /// Payload is a data-window argument over data elements, not SweepDataEventArgs.
    /// </summary>
    public class SweepDataAlteredEvent : BaseEvent<DataWindowDataEventArgs<IDataElement>> { }

    /// <summary>
    /// A sweeparchive event will contain the data useful in the event of an archive creation.
    /// </summary>
    public class SweepDataEventArgs<T> : EventArgs
    {
        #region Properties

        /// <summary>
        /// The sweep array data.
        /// </summary>
        public T Data { get; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SweepDataEventArgs{T}"/> class.
        /// </summary>
        /// <param name="data">A generic type.</param>
        public SweepDataEventArgs(T data)
        {
            Data = data;
        }

        #endregion Constructors
    }

    /// <summary>
    /// Published with DeviceManagerEventArgs, so the session may be the NULL placeholder when only
    /// a config was given.
    /// </summary>
    public class SweepDeviceInitializedEvent : BaseEvent<DeviceManagerEventArgs>
    {
    }
}
