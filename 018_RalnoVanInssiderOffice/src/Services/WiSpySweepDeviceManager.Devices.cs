using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Keeps the devices the monitor reports attached; a device counts as active once a finished
    /// sweep of it has come in, and stops counting when the monitor reports it removed.
    /// </summary>
    public partial class WiSpySweepDeviceManager
    {
        [ImportingConstructor]
        public WiSpySweepDeviceManager(IEventAggregator eventAggregator, IDeviceMonitor<ISweepDevice> deviceMonitor)
        {
            _eventAggregator = eventAggregator;
            _itsDeviceMonitor = deviceMonitor;
            _itsActiveDevices = new List<ISweepDevice>();
            _deviceIdentifiers = new HashSet<DeviceIdentifier>();

            _itsDeviceMonitor.DeviceAddedEventHandler += OnDeviceAdded;
            _itsDeviceMonitor.DeviceRemovedEventHandler += OnDeviceRemoved;
            _itsScanCompletedToken = _eventAggregator.GetEvent<SweepDataAvailableEvent>().Subscribe(OnScanCompleted, true);
        }

        public bool HasActiveDevice()
        {
            return _deviceIdentifiers.Any();
        }

        /// <summary>
        /// The default identifier when no device is active; callers check HasActiveDevice first.
        /// </summary>
        public DeviceIdentifier ActiveDevice()
        {
            return _deviceIdentifiers.FirstOrDefault();
        }

        /// <summary>
        /// The number of attached devices, and one entry per model of them.
        /// </summary>
        public Dictionary<string, string> CollectAppCloseData()
        {
            var devices = new Dictionary<string, string>();
            devices["Number of Connected Devices"] = _itsActiveDevices.Count.ToString();

            foreach (var device in _itsActiveDevices)
            {
                devices[device.ItsDeviceIdentifier.ItsHardwareVersion + " Connected Device"] = "true";
            }

            return devices;
        }

        public void Dispose()
        {
            _itsDeviceMonitor.DeviceAddedEventHandler -= OnDeviceAdded;
            _itsDeviceMonitor.DeviceRemovedEventHandler -= OnDeviceRemoved;
            _eventAggregator.GetEvent<SweepDataAvailableEvent>().Unsubscribe(_itsScanCompletedToken);
        }

        private void OnDeviceAdded(object sender, EventPayload<ISweepDevice> e)
        {
            _itsActiveDevices.Add(e.ItsPayload);
        }

        private void OnDeviceRemoved(object sender, EventPayload<ISweepDevice> e)
        {
            _itsActiveDevices.Remove(e.ItsPayload);
            _deviceIdentifiers.Remove(e.ItsPayload.ItsDeviceIdentifier);
        }

        /// <summary>
        /// Only a sweep of an attached device makes it active.
        /// </summary>
        private void OnScanCompleted(SweepDataEventArgs e)
        {
            var identifier = e.ItsDeviceConfig?.ItsDeviceIdentifier;
            if (identifier.HasValue && _itsActiveDevices.Any(device => device.ItsDeviceIdentifier.Equals(identifier.Value)))
            {
                _deviceIdentifiers.Add(identifier.Value);
            }
        }
    }
}
