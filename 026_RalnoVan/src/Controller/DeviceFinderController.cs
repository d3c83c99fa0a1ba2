using System;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Runs the device finder of the device-finder unit: Start and Stop follow its button, and it
    /// starts when a range is picked for it (DeviceFinderChangedEvent); the main form stops it when
    /// playback takes over and tells it when the connected devices change. A stop tells the form to
    /// put the device's own range back (DeviceFinderStoppedEvent).
    /// </summary>
    public class DeviceFinderController : IDisposable
    {
        private readonly IEventAggregator _eventAggregator;

        public DeviceFinderController(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<DeviceFinderChangedEvent>().Subscribe(range => Start(), true);
        }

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
            if (!IsRunning)
            {
                return;
            }

            IsRunning = false;
            _eventAggregator.GetEvent<DeviceFinderStoppedEvent>().Publish(EventArgs.Empty);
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
