/*
 * Tracks which sweep devices are available and which are actively sweeping, and relays their sweep
 * data through the event aggregator. Open resets the lists and subscribes to every device
 * monitor's add and remove events and to band changes. It then starts the monitors and a
 * long-running poller. Each added device is marked available and handed to the config strategy,
 * which may activate it as the target (sweeping into the shared blocking collection) or deactivate
 * the connected ones. When a connected device is removed, the collection is completed, a fresh one
 * is made, and the first sorted available device is offered in its place. Close stops the monitors
 * and the poller; Dispose also stops and closes every connected device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Inssider.Services.SweepDevice
{
    [Export(typeof(SweepDeviceStore))]
    [Export(typeof(ISweepDeviceStore))]
    public class SweepDeviceStore : ISweepDeviceStore, IDisposable
    {
        /// <summary>
        /// Both locks are static, so every instance of the store shares them. connectedLock guards
        /// _connectedSweepDevices and availableLock guards _availableSweepDevices.
        /// </summary>
        private readonly static object connectedLock = new object();
        private readonly static object availableLock = new object();

        private readonly IDeviceFilter deviceFilter;
        /// <summary>
        /// The device most recently activated through ActivateTargetDevice; the band handler
        /// reconfigures only this device and does nothing while it is null.
        /// </summary>
        private ISweepDevice targetSweepDevice;
        private readonly IEventAggregator _eventAggregator;
        private readonly IEnumerable<IDeviceMonitor<ISweepDevice>> _sweepDeviceMonitors;
        private readonly IConfigurableDevicesSelector<ISweepDevice> _configurableDevicesSelector;
        /// <summary>
        /// Active devices write their sweeps into this collection. It is replaced with a new
        /// instance on each Open and on each reconfigure after a disconnect.
        /// </summary>
        protected BlockingCollection<SweepDataEventArgs> _blockingSweepCollection;
        private readonly ISweepDeviceConfigStrategy _sweepDeviceConfigStrategy;
        protected List<ISweepDevice> _connectedSweepDevices;
        protected List<ISweepDevice> _availableSweepDevices;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// The last band applied to the target; it starts as All, so the first switch to WiFi2_4
        /// counts as a change.
        /// </summary>
        private ChannelBand _channelBand = ChannelBand.All;
        public bool ItsOpenFlag { get; set; }

        [ImportingConstructor]
        public SweepDeviceStore(IEventAggregator eventAggregator, [ImportMany(typeof(IDeviceMonitor<ISweepDevice>))] IEnumerable<IDeviceMonitor<ISweepDevice>> sweepDeviceMonitors, IDeviceFilter deviceFilter, ISweepDeviceConfigStrategy sweepDeviceConfigStrategy, IConfigurableDevicesSelector<ISweepDevice> configurableDevicesSelector)
        {
            _eventAggregator = eventAggregator;
            _sweepDeviceMonitors = sweepDeviceMonitors;
            this.deviceFilter = deviceFilter;
            _sweepDeviceConfigStrategy = sweepDeviceConfigStrategy;
            _configurableDevicesSelector = configurableDevicesSelector;
        }

        /// <summary>
        /// A second Open without Close only logs a warning. Monitors start listening only after
        /// SetupStore has attached the handlers and created the lists, so a device reported at once
        /// has lists to land in.
        /// </summary>
        public void Open(Dictionary<string,object> config = null)
        {
            if (ItsOpenFlag) {
                OutputManager.Warning("{0}.Open() called more than once without first calling Close().", this.GetType().Name);
                return;
            }
            SetupStore();

            foreach (var sweepDeviceMonitor in _sweepDeviceMonitors)
            {
                sweepDeviceMonitor.BeginListeningForConnect(deviceFilter, config);
            }

            StartConnectingToAvailableDevices();
            OutputManager.Info("{0}.Open() - Success", this.GetType().Name);
        }
        private void SetupStore()
        {
            // Devices left from an earlier session are stopped, closed and announced as
            // deactivated before the list is replaced.
            lock (connectedLock)
            {
                DeactivateConnectedDevices();
            }
            _connectedSweepDevices = new List<ISweepDevice>();
            ItsOpenFlag = true;
            _blockingSweepCollection = new BlockingCollection<SweepDataEventArgs>();
            AttachSweepDeviceEventListeners();
            _availableSweepDevices = new List<ISweepDevice>();
        }

        private void AttachSweepDeviceEventListeners()
        {
            foreach (var sweepDeviceMonitor in _sweepDeviceMonitors)
            {
                sweepDeviceMonitor.DeviceAddedEventHandler += OnDeviceConnect;
                sweepDeviceMonitor.DeviceRemovedEventHandler += OnDeviceDisconnect;
            }
            _eventAggregator.GetEvent<ChannelBandVisibilityEvent>().Subscribe(OnChannelBandVisibilityChanged);
        }

        private void OnChannelBandVisibilityChanged(ChannelBand channelBand)
        {
            var previousChannelBand = _channelBand;
            var currentChannelBand = channelBand;
            // Only a real change matters, and only when a target device exists.
            if (previousChannelBand == currentChannelBand || targetSweepDevice == null)
            {
                return;
            }
            // Only moves into or out of WiFi2_4 need a new config; a switch between two other
            // bands returns here and _channelBand keeps its old value.
            if (channelBand != ChannelBand.WiFi2_4 && _channelBand != ChannelBand.WiFi2_4)
            {
                return;
            }

            DeviceIdentifier deviceIdentifier;
            // Moving into WiFi2_4 applies only to the two WiPry types; for any other target the
            // method returns without recording the new band.
            if (channelBand == ChannelBand.WiFi2_4)
            {
                deviceIdentifier = targetSweepDevice.DeviceIdentifier;
                if (deviceIdentifier.DeviceTypeId != DeviceTypeId.WiPryWispy24X && deviceIdentifier.DeviceTypeId != DeviceTypeId.WiPryEye)
                {
                    return;
                }
            }

            deviceIdentifier = targetSweepDevice.DeviceIdentifier;
            // Past the checks, exactly one of the old and new bands is WiFi2_4. A WiPry target
            // entering it gets the thinned config; one leaving it gets the full-band config.
            if (deviceIdentifier.DeviceTypeId == DeviceTypeId.WiPryWispy24X || deviceIdentifier.DeviceTypeId == DeviceTypeId.WiPryEye)
            {
                if (channelBand == ChannelBand.WiFi2_4)
                {
                    targetSweepDevice.Config = DeviceConfigs.GetThinned24Config(targetSweepDevice.DeviceIdentifier);
                }
                else if (_channelBand == ChannelBand.WiFi2_4)
                {
                    targetSweepDevice.Config = DeviceConfigs.GetFullBandConfig(targetSweepDevice.DeviceIdentifier);
                }
            }
            else
            {
                // Reached only when a non-WiPry target leaves WiFi2_4, because entering it
                // returned above.
                targetSweepDevice.Config = DeviceConfigs.GetDefaultConfig(targetSweepDevice.DeviceIdentifier);
            }
            // The new Config is pushed to the device before the band is recorded.
            _sweepDeviceConfigStrategy.ConfigureSweepDevice(targetSweepDevice);
            _channelBand = channelBand;
        }
        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while devices connect or
        /// disconnect.
        /// </summary>
        public List<ISweepDevice> GetConnectedSweepDevices()
        {
            List<ISweepDevice> result = new List<ISweepDevice>();
            lock (connectedLock)
            {
                result.AddRange(_connectedSweepDevices);
            }
            return result;
        }

        /// <summary>
        /// Every reported device is kept as available even if it is not activated, so it can later
        /// replace a disconnected one.
        /// </summary>
        void OnDeviceConnect(object sender, EventPayload<ISweepDevice> args)
        {
            var sweepDevice = args.Payload;
            lock(availableLock)
            {
                _availableSweepDevices.Add(sweepDevice);
            }
            OnSweepDeviceAvailable(sweepDevice);
        }

        private void OnSweepDeviceAvailable(ISweepDevice sweepDevice)
        {
            // A device whose identifier already matches a connected one is logged and not
            // configured again.
            if(SweepDeviceExistsInConnected(sweepDevice))
            {
                OutputManager.Warning("SweepDeviceStore: Device {0} not allowed", sweepDevice.DeviceIdentifier);
                return;
            }

            AddSweepDeviceToConnectedList(sweepDevice);
        }

        private bool SweepDeviceExistsInConnected(ISweepDevice sweepDevice)
        {
            // Matches by DeviceIdentifier equality, not by object reference, so a device reported
            // again counts as a duplicate.
            return _connectedSweepDevices.Any(i => i.DeviceIdentifier.Equals(sweepDevice.DeviceIdentifier));
        }

        /// <summary>
        /// Passed to the config strategy as the activate callback. Sweeps go into whichever
        /// blocking collection is current at the time of the call, and the activation is announced
        /// with SweepDeviceActivatedEvent.
        /// </summary>
        void ActivateTargetDevice(ISweepDevice sweepDevice)
        {
            targetSweepDevice = sweepDevice;

            _connectedSweepDevices.Add(sweepDevice);
            sweepDevice.StartSweeping(_blockingSweepCollection, false);

            _eventAggregator.GetEvent<SweepDeviceActivatedEvent>().Publish(sweepDevice);
        }

        /// <summary>
        /// The device is first stopped and removed from the connected list, then dropped from the
        /// available list so the reconfigure step cannot pick it again.
        /// </summary>
        internal void OnDeviceDisconnect(object sender, EventPayload<ISweepDevice> args)
        {
            var sweepDevice = args.Payload;

            DeviceIdentifier disconnectedDevice = RemoveSweepDevice(sweepDevice);

            lock (availableLock)
            {
                if (_availableSweepDevices != null)
                {
                    if (_availableSweepDevices.Any())
                    {
                        var availableSweepDeviceIndex = GetIndexOfSweepDevice(sweepDevice, _availableSweepDevices);

                        _availableSweepDevices.RemoveAt(availableSweepDeviceIndex);
                    }
                }
            }
            // A default identifier means the device was only available, not connected, so nothing
            // is announced or reconfigured.
            if (disconnectedDevice.Equals(default(DeviceIdentifier)))
                return;
            OnSweepDeviceRemove(disconnectedDevice);
            ReconfigureConnectedDevices();
        }

        /// <summary>
        /// Completing the old collection and cancelling the token ends the running poller, which
        /// checks both on the instances it captured; a new collection and poller follow.
        /// </summary>
        private void ReconfigureConnectedDevices()
        {
            FinishBlockingCollection();
            _blockingSweepCollection = new BlockingCollection<SweepDataEventArgs>();
            try
            {
                ISweepDevice sweepDevice = null;

                lock (availableLock)
                {
                    // The selector orders the available devices, and the first one, or null when
                    // none is left, is offered to the config strategy. Errors are logged rather
                    // than thrown back into the monitor's event.
                    sweepDevice = _configurableDevicesSelector.GetSortedAvailableDevices(_availableSweepDevices).FirstOrDefault();
                }
                AddSweepDeviceToConnectedList(sweepDevice);
                StartConnectingToAvailableDevices();
            }            
            catch (Exception e)
            {
                OutputManager.Warning("SweepDeviceStore.ReconfigureConnectedDevices()\n\t{0}", e.Message);
            }
        }

        private void AddSweepDeviceToConnectedList(ISweepDevice sweepDevice)
        {
            lock (connectedLock)
            {
                // The strategy gets a copy of the connected list, so its view does not shift when
                // the activate or deactivate callback edits the real list.
                _sweepDeviceConfigStrategy.ConfigureSweepDevice(sweepDevice, new List<ISweepDevice>(_connectedSweepDevices), 
                    ActivateTargetDevice,
                    DeactivateConnectedDevices);
            }
        }
        /// <summary>
        /// Used by SetupStore and as the config strategy's deactivate callback; each removed device
        /// is announced with DeviceDeactivatedEvent.
        /// </summary>
        internal void DeactivateConnectedDevices()
        {
            foreach (var deviceIdentifier in RemoveConnectedSweepDevices())
            {
                OnSweepDeviceRemove(deviceIdentifier);
            }
        }

        /// <summary>
        /// Removes index 0 as many times as the count taken at the start: with three devices, index
        /// 0 is removed three times, which empties the list. A null list, as before the first Open,
        /// gives an empty result.
        /// </summary>
        internal List<DeviceIdentifier> RemoveConnectedSweepDevices()
        {
            var removedDeviceIds = new List<DeviceIdentifier>();

            if(_connectedSweepDevices == null)
            {
                return removedDeviceIds;
            }
            var count = _connectedSweepDevices.Count;
            for (var i = 0; i < count; ++i)
            {
                removedDeviceIds.Add(RemoveSweepDeviceAtIndex(0));
            }

            return removedDeviceIds;
        }
        /// <summary>
        /// Returns default(DeviceIdentifier) when the device is not connected, which
        /// OnDeviceDisconnect treats as "not found".
        /// </summary>
        private DeviceIdentifier RemoveSweepDevice(ISweepDevice sweepDevice)
        {
            lock (connectedLock)
            {
                int index = GetIndexOfSweepDevice(sweepDevice, _connectedSweepDevices);
                if (index == -1)
                {
                    return default(DeviceIdentifier);
                }
                return RemoveSweepDeviceAtIndex(index);
            }
        }


        /// <summary>
        /// <para>this method is exclusively used when we have a collection of ISweepDevices, and want to find out the index at which the ISweepDevice that we possess exists</para>
        /// </summary>
        private int GetIndexOfSweepDevice(ISweepDevice sweepDevice, List<ISweepDevice> list)
        {

            // Gives the first match by identifier, or -1 when none matches.
            int index = -1;
            for (int x = 0; x < list.Count; x++)
            {
                DeviceIdentifier current = list[x].DeviceIdentifier;
                if (current.Equals(sweepDevice.DeviceIdentifier))
                {
                    index = x;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        ///     This method is for removing a device based on its index in the _connectedSweepDevices list.
        /// </summary>
        private DeviceIdentifier RemoveSweepDeviceAtIndex(int index)
        {
            // Each device is stopped and closed before it leaves the list; its identifier is
            // returned for the deactivation event.
            ISweepDevice sweepDevice = _connectedSweepDevices[index];
            sweepDevice.StopSweeping();
            sweepDevice.Close();
            _connectedSweepDevices.RemoveAt(index);
            return sweepDevice.DeviceIdentifier;
        }
        private void OnSweepDeviceRemove(DeviceIdentifier disconnectedSubDevice)
        {
            _eventAggregator.GetEvent<DeviceDeactivatedEvent>().Publish(disconnectedSubDevice);
        }

        /// <summary>
        /// As an async void method running a LongRunning task, the poller gets its own thread and
        /// Open or reconfigure return without waiting. Each poller gets a new token source.
        /// </summary>
        private async void StartConnectingToAvailableDevices()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            await Task.Factory.StartNew(PublishDevicesFromCollection, _cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        private void PublishDevicesFromCollection()
        {
            // Captured once so this loop stops on its own collection and token even after a
            // reconfigure replaces the fields.
            var tokenSource = _cancellationTokenSource;
            var sweepCollection = _blockingSweepCollection;
            while (true)
            {
                if (tokenSource.IsCancellationRequested || sweepCollection.IsAddingCompleted)
                {
                    return;
                }

                PublishLastAvailableSweepFromSweepCollection();
                // At most one sweep is published every 150 ms; when devices write faster, the
                // older sweeps are dropped and only the newest is published.
                Thread.Sleep(SWEEP_AVAILABILITY_UPDATE);
            }
        }

        const int SWEEP_AVAILABILITY_UPDATE = 150;

        /// <summary>
        /// Drains every queued sweep without blocking and keeps the last: with sweeps A, B and C
        /// queued, only C is published, and an empty collection publishes nothing.
        /// </summary>
        protected void PublishLastAvailableSweepFromSweepCollection()
        {
            SweepDataEventArgs sweepMessage;
            SweepDataEventArgs lastSweepMessage = default(SweepDataEventArgs);
            var sweepIsAvailableInCollection = false;
            while (_blockingSweepCollection.TryTake(out sweepMessage))
            {
                lastSweepMessage = sweepMessage;
                sweepIsAvailableInCollection = true;
            }
            if (sweepIsAvailableInCollection)
            {
                _eventAggregator.GetEvent<SweepDataAvailableEvent>().Publish(lastSweepMessage);
            }
        }

        /// <summary>
        /// Stops the monitors and the poller but leaves connected devices in the list; Dispose
        /// removes them, and the next Open deactivates them.
        /// </summary>
        public void Close()
        {
            foreach (var sweepDeviceMonitor in _sweepDeviceMonitors)
            {
                sweepDeviceMonitor.StopListeningForConnect();
            }
            FinishBlockingCollection();
            DetachSweepDeviceEventListeners();
            ItsOpenFlag = false;
            OutputManager.Info("{0}.Close() - Success", this.GetType().Name);
        }

        private void DetachSweepDeviceEventListeners()
        {
            foreach (var sweepDeviceMonitor in _sweepDeviceMonitors)
            {
                sweepDeviceMonitor.DeviceAddedEventHandler -= OnDeviceConnect;
                sweepDeviceMonitor.DeviceRemovedEventHandler -= OnDeviceDisconnect;
            }
        }

        /// <summary>
        /// Only the most recent token source is cancelled.
        /// </summary>
        private void CancelCollectionPoller()
        { 
            if(_cancellationTokenSource != null)
            {
                var token = _cancellationTokenSource.Token;
                if (token.CanBeCanceled) 
                { 
                    _cancellationTokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// CompleteAdding makes the poller's IsAddingCompleted check true; the cancel covers a
        /// poller that captured the current token.
        /// </summary>
        private void FinishBlockingCollection()
        {
            if (_blockingSweepCollection != null)
            {
                _blockingSweepCollection.CompleteAdding();
            }
            CancelCollectionPoller();
        }

        /// <summary>
        /// Close runs first so no new device arrives while the connected ones are stopped, closed
        /// and removed under the lock. Unlike DeactivateConnectedDevices, this path publishes no
        /// deactivation events.
        /// </summary>
        public void Dispose()
        {
            Close();
            lock (connectedLock)
            {
                RemoveConnectedSweepDevices();
            }
            OutputManager.Info("{0} : Disposed", this.GetType().Name);
        }
    }
}
