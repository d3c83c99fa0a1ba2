using System;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Runs the device finder of the device-finder unit: Start and Stop follow its button; the
    /// main form stops it when playback takes over and tells it when the connected devices change.
    /// </summary>
    public class DeviceFinderController : IDisposable
    {
        /// <summary>True between Start and Stop.</summary>
        public bool IsRunning { get; private set; }

        /// <summary>True when the connected devices changed since the finder last started.</summary>
        public bool ConnectedDevicesChanged { get; private set; }

        public void Start()
        {
            ConnectedDevicesChanged = false;
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }

        /// <summary>The connected devices changed; a running finder must follow the new set.</summary>
        public void UpdateConnectedDevicesController()
        {
            ConnectedDevicesChanged = true;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
