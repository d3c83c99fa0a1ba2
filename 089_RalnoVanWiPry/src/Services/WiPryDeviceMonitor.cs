using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiPry.Services
{
    /// <summary>
    /// The WiPry's monitor among the sweep device monitors (the bootstrapper's catalog takes this
    /// assembly): while started it looks about four times a second for the WiPry the identifier store
    /// names, and when the filter accepts that identifier and the device opens on libusb it is added.
    /// </summary>
    [Export(typeof(IDeviceMonitor<ISweepDevice>))]
    public class WiPryDeviceMonitor : IDeviceMonitor<ISweepDevice>
    {
        private readonly List<ISweepDevice> _enumeratedDevices = new List<ISweepDevice>();
        private CancellationTokenSource _cancellationTokenSource;
        private Task _polling;

        public event EventHandler<EventPayload<ISweepDevice>> DeviceRemovedEventHandler;
        public event EventHandler<EventPayload<ISweepDevice>> DeviceAddedEventHandler;

        public List<ISweepDevice> ItsEnumeratedDevices
        {
            get
            {
                lock (_enumeratedDevices)
                {
                    return _enumeratedDevices.ToList();
                }
            }
        }

        public void Start(IDeviceFilter deviceFilter, Dictionary<string, object> configs = null)
        {
            CancellationTokenSource cancellation = _cancellationTokenSource = new CancellationTokenSource();
            _polling = Task.Run(() =>
            {
                do
                {
                    Enumerate(deviceFilter);
                }
                while (!cancellation.Token.WaitHandle.WaitOne(250));
            });
        }

        /// <summary>
        /// Stops looking (after the pass under way) and closes the devices it added.
        /// </summary>
        public void Stop()
        {
            _cancellationTokenSource?.Cancel();
            try { _polling?.Wait(); } catch (AggregateException) { }
            List<ISweepDevice> devices = ItsEnumeratedDevices;
            lock (_enumeratedDevices)
            {
                _enumeratedDevices.Clear();
            }
            devices.ForEach(device => device.Dispose());
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// One look: a WiPry that is not added yet, passes the filter and opens is added.
        /// </summary>
        public void Enumerate(IDeviceFilter deviceFilter)
        {
            DeviceIdentifier identifier = WiPryDeviceIdentifierStore.Clarity();
            if (ItsEnumeratedDevices.Count > 0 || !deviceFilter.CanAccept(identifier))
            {
                return;
            }

            WiPrySweepDevice device;
            try
            {
                device = new WiPrySweepDevice(identifier);
            }
            catch (InvalidOperationException)
            {
                // None attached, or held elsewhere.
                return;
            }

            lock (_enumeratedDevices)
            {
                _enumeratedDevices.Add(device);
            }
            DeviceAddedEventHandler?.Invoke(this, new EventPayload<ISweepDevice>(device));
        }
    }
}
