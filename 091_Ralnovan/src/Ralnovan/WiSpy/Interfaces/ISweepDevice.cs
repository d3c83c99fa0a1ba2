using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Concurrent;

namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// One analyzer that can be started, stopped and closed; stopping allows a restart, but closing
    /// does not until the device is reopened.
    /// </summary>
    public partial interface ISweepDevice : IDisposable
    {
        #region Device communications

        /// <summary>
        /// Event handler raised when config report fails.  Listener should disconnect from device.
        /// </summary>
        event EventHandler<EventPayload<ISweepDevice>> SweepDeviceConfigFailHandler;


        /// <summary>
        /// Amplitude offset in dBm applied to raw readings from this device.
        /// </summary>
        float ItsAmplitudeOffsetDbm { get; }

        /// <summary>
        /// Amplitude step in dBm for each raw reading unit.
        /// </summary>
        float ItsAmplitudeResolutionDbm { get; }

        /// <summary>
        /// current device configuration
        /// </summary>
        IDeviceConfig ItsDeviceConfig { get; set; }

        /// <summary>
        /// secondary device configuration, used by ping-ponging algorithm
        /// </summary>
        IDeviceConfig ItsPingPongConfig { get; set; }

        /// <summary>
        /// Prepares the device and starts the scan. Once started, the device keeps running until closed.
        /// </summary>
        /// <param name="forceStart">used to restart scanning on a device</param>
        void StartScanningAsync(BlockingCollection<SweepDataEventArgs> sweepDataBlockingCollection, bool forceStart = false);

        /// <summary>
        /// Stops the scan from continuing and resets the device.  Restart with StartScanningAsync(forceStart = true).
        /// </summary>
        void StopScanning();

        #endregion

        /// <summary>
        /// Closes the device. Once closed, the device can't be used again until reopened.
        /// </summary>
        void Close();

        /// <summary>
        /// Unique identifier which should be able to be serialized and put into, stored by a User, and reconstituted via the Factory.
        /// </summary>
        DeviceIdentifier ItsDeviceIdentifier { get; }
    }
}
