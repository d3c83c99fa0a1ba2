/*
 * Tracks the sweep devices reported by every imported device monitor, and which of them have
 * delivered sweep data. Added and removed devices update an in-memory list, which is republished
 * as SweepDevicesChangedEvent after each change. SweepDataAvailableEvent fills a set of
 * identifiers that serves as the active devices. Subscriptions are made in the constructor and
 * removed by Dispose, and at app close the list is summarized into a string dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.UnilyticsLogger.Interfaces;
using IAppDataCollector = RalnoVan.UnilyticsLogger.Interfaces.IAppDataCollector;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(ISweepDeviceManager))]
    [Export(typeof(SweepDeviceManager))]
    [Export(typeof(IAppDataCollector))]
    public class SweepDeviceManager : IDisposable, ISweepDeviceManager, IAppDataCollector
    {
        private readonly IEnumerable<IDeviceMonitor<ISweepDevice>> _deviceMonitors;
        private readonly IList<ISweepDevice> _sweepDevices;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds identifiers of devices that have sent sweep data. Because it is a set, repeated
        /// data from the same source adds nothing, and an entry leaves only when its device is
        /// removed.
        /// </summary>
        private readonly HashSet<DeviceIdentifier> _activeSweepDevices;
        private SubscriptionToken _sweepDataAvailableToken;

        [ImportingConstructor]
        public SweepDeviceManager(IEventAggregator ea, [ImportMany(typeof (IDeviceMonitor<ISweepDevice>))] IEnumerable<IDeviceMonitor<ISweepDevice>> deviceMonitors)
        {
            _deviceMonitors = deviceMonitors;
            _eventAggregator = ea;
            _sweepDevices = new List<ISweepDevice>();
            _activeSweepDevices = new HashSet<DeviceIdentifier>();
            SubscribeToDeviceMonitors();
        }

        public void Dispose()
        {
            UnsubscribeFromDeviceMonitors();
        }

        private void SubscribeToDeviceMonitors()
        {
            foreach (var deviceMonitor in _deviceMonitors)
            {
                deviceMonitor.DeviceAddedEventHandler += OnDeviceAdded;
                deviceMonitor.DeviceRemovedEventHandler += OnDeviceRemoved;
            }

            _sweepDataAvailableToken = _eventAggregator.GetEvent<SweepDataAvailableEvent>().Subscribe(OnSweepDataAvailable, true);
        }

        private void OnSweepDataAvailable(SweepDataEventArgs sweepDataEventArgs)
        {
            _activeSweepDevices.Add(sweepDataEventArgs.SourceUniqueId.ToDeviceIdentifier());
        }

        private void UnsubscribeFromDeviceMonitors()
        {
            foreach (var deviceMonitor in _deviceMonitors)
            {
                deviceMonitor.DeviceAddedEventHandler -= OnDeviceAdded;
                deviceMonitor.DeviceRemovedEventHandler -= OnDeviceRemoved;
            }

            _eventAggregator.GetEvent<SweepDataAvailableEvent>().Unsubscribe(_sweepDataAvailableToken);
        }

        private void OnDeviceAdded(object _, EventPayload<ISweepDevice> e)
        {
            _sweepDevices.Add(e.NewValue);
            _eventAggregator.GetEvent<SweepDevicesChangedEvent>().Publish(_sweepDevices);
        }

        private void OnDeviceRemoved(object _, EventPayload<ISweepDevice> e)
        {
            // The changed event is published even when the device was not in the list.
            var removed = _sweepDevices.Remove(e.NewValue);
            _eventAggregator.GetEvent<SweepDevicesChangedEvent>().Publish(_sweepDevices);

            // Membership is checked before the identifier is removed, so
            // ActiveSweepDeviceRemovedEvent fires only for a device that had sent sweep data;
            // matching relies on DeviceIdentifier equality.
            if (_activeSweepDevices.Contains(e.NewValue.ItsDeviceIdentifier))
                _eventAggregator.GetEvent<ActiveSweepDeviceRemovedEvent>().Publish(e.NewValue);
            _activeSweepDevices.Remove(e.NewValue.ItsDeviceIdentifier);
        }

        public bool HasActiveDevice()
        {
            return _activeSweepDevices.Any();
        }

        public DeviceIdentifier ActiveDevice()
        {
            // With several active devices, the set's enumeration order decides which one is
            // returned. With none, the default DeviceIdentifier value comes back.
            return _activeSweepDevices.FirstOrDefault();
        }

        [NotNull]
        public Dictionary<string, string> CollectAppCloseData()
        {
            var devices = new Dictionary<string,string>();
            
            // Two connected devices of the same model give a count entry of "2" but only one model
            // entry, because the second write lands on the same key.
            string Path = "Number of Connected Devices";
            devices[Path] = _sweepDevices.Count.ToString();

            foreach (var device in _sweepDevices)
            {
                var deviceIdentifer = device.ItsDeviceIdentifier;
                string model = deviceIdentifer.Model.ToString();

                devices[model + " Connected Device"] = "true";
            }

            return devices;
        }
    }
}
