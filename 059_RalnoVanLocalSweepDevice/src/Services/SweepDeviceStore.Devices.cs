using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.SweepDevice.Services
{
    /// <summary>
    /// Opening the store starts every device monitor with the filter; each device they add is set
    /// scanning into the one bounded sweep collection, whose sweeps go out as
    /// SweepDataAvailableEvent until the store is closed.
    /// </summary>
    public partial class SweepDeviceStore
    {
        [ImportingConstructor]
        public SweepDeviceStore(IEventAggregator eventAggregator, IDeviceFilter deviceFilter,
            [ImportMany] IEnumerable<IDeviceMonitor<ISweepDevice>> deviceMonitors,
            [Import(AllowDefault = true)] ISweepDeviceConfigStrategy configStrategy)
        {
            _eventAggregator = eventAggregator;
            _deviceFilter = deviceFilter;
            _deviceMonitors = deviceMonitors.ToList();
            _configStrategy = configStrategy;
        }

        public List<ISweepDevice> ItsConnectedSweepDevices
        {
            get
            {
                lock (_powerLineLock)
                {
                    return _connectedSweepDevices.ToList();
                }
            }
        }

        public void Open(Dictionary<string, object> config = null)
        {
            lock (_powerLineLock)
            {
                if (ItsOpenFlag)
                {
                    return;
                }

                ItsOpenFlag = true;
                _cancellationTokenSource = new CancellationTokenSource();
                CancellationToken token = _cancellationTokenSource.Token;
                Task.Factory.StartNew(() => PublishSweeps(token), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }

            foreach (IDeviceMonitor<ISweepDevice> monitor in _deviceMonitors)
            {
                monitor.DeviceAddedEventHandler += OnDeviceAdded;
                monitor.DeviceRemovedEventHandler += OnDeviceRemoved;
                monitor.Start(_deviceFilter, config);
            }
        }

        public void Close()
        {
            lock (_powerLineLock)
            {
                if (!ItsOpenFlag)
                {
                    return;
                }

                ItsOpenFlag = false;
                _cancellationTokenSource.Cancel();
            }

            foreach (IDeviceMonitor<ISweepDevice> monitor in _deviceMonitors)
            {
                monitor.DeviceAddedEventHandler -= OnDeviceAdded;
                monitor.DeviceRemovedEventHandler -= OnDeviceRemoved;
                monitor.Stop();
            }

            lock (_powerLineLock)
            {
                _connectedSweepDevices.ForEach(device => device.StopScanning());
                _connectedSweepDevices.Clear();
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            Close();
        }

        private void OnDeviceAdded(object sender, EventPayload<ISweepDevice> e)
        {
            if (_configStrategy != null)
            {
                _configStrategy.Configure(e.ItsPayload, StartScanning, Close);
            }
            else
            {
                StartScanning(e.ItsPayload);
            }
        }

        private void StartScanning(ISweepDevice device)
        {
            lock (_powerLineLock)
            {
                if (!ItsOpenFlag || _connectedSweepDevices.Contains(device))
                {
                    return;
                }

                _connectedSweepDevices.Add(device);
            }

            device.StartScanningAsync(_blockingSweepCollection);
        }

        private void OnDeviceRemoved(object sender, EventPayload<ISweepDevice> e)
        {
            lock (_powerLineLock)
            {
                _connectedSweepDevices.Remove(e.ItsPayload);
            }
        }

        private void PublishSweeps(CancellationToken token)
        {
            try
            {
                foreach (SweepDataEventArgs sweep in _blockingSweepCollection.GetConsumingEnumerable(token))
                {
                    _eventAggregator.GetEvent<SweepDataAvailableEvent>().Publish(sweep);
                }
            }
            catch (OperationCanceledException)
            {
                // The store was closed.
            }
        }
    }
}
