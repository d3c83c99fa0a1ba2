/*
 * Tracks sweep devices for MEF consumers and is exported both as itself and as
 * IDeviceMonitor<ISweepDevice>. It keeps the enumerated devices in a list that callers receive by
 * reference. The public add and remove events forward subscriptions to private backing events.
 * Stopping polling cancels the shared token source, waits for the task to observe the
 * cancellation, and only then raises the removed event for the held WiSpyAir device.
 */
using Inflow.Support;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Wifi.Models;
using RalnoVan.WiSpy.WiSpyAir.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.WiSpy.WiSpyAir.Services
{
    [Export(typeof(WiSpyAirDeviceMonitor)), Export(typeof(IDeviceMonitor<ISweepDevice>))]
    public partial class WiSpyAirDeviceMonitor : IDeviceMonitor<ISweepDevice>, IDisposable
    {
        private event EventHandler<EventPayload<ISweepDevice>> _DeviceRemoved;
        public event EventHandler<EventPayload<ISweepDevice>> DeviceRemovedEventHandler
        {
            add { _DeviceRemoved += value; }
            remove { _DeviceRemoved -= value; }
        }

        private event EventHandler<EventPayload<ISweepDevice>> _DeviceAdded;
        public event EventHandler<EventPayload<ISweepDevice>> DeviceAddedEventHandler
        {
            add { _DeviceAdded += value; }
            remove { _DeviceAdded -= value; }
        }

        /// <summary>
        /// Readonly fixes only the reference; the property hands out this same list, so callers can
        /// change its contents.
        /// </summary>
        private readonly List<ISweepDevice> _ItsEnumeratedDevices = new List<ISweepDevice>();
        public List<ISweepDevice> ItsEnumeratedDevices
        {
            get { return _ItsEnumeratedDevices; }
        }

        private CancellationTokenSource _ItsPollingSweepDevicesCancellationTokenSource;
        WiSpyAirDevice _ItsWiSpyAirDevice;

        private async void _StopPollingTask()
        {
            if (_ItsPollingSweepDevicesCancellationTokenSource != null)
            {
                _ItsPollingSweepDevicesCancellationTokenSource.Cancel();
                Debug.WriteLine("Waiting for Polling Task to cancel.");
                await _StartPollingSweepDevicesTask.WaitingForCancellation();
                Debug.WriteLine("Polling Task has cancelled.");

                // Copying the delegate to a local prevents a null invocation if a handler
                // unsubscribes between the check and the call.
                var deviceRemoved = _DeviceRemoved;
                if (deviceRemoved != null)
                {
                    deviceRemoved(this, new EventPayload<ISweepDevice>(_ItsWiSpyAirDevice));
                }
            }
            else
            {
                Debug.WriteLine("Polling Task has not started");
            }
        }
    }
}
