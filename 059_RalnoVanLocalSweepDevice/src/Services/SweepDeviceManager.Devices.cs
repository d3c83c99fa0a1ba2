using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.SweepDevice.Services
{
    /// <summary>
    /// Starts the device store and gives every device the monitors add a logger of its own, under
    /// a new session; a removed device's logger is stopped and dropped.
    /// </summary>
    public partial class SweepDeviceManager
    {
        [ImportingConstructor]
        public SweepDeviceManager(ISweepDeviceServicesContainer servicesContainer)
        {
            _servicesContainer = servicesContainer;
        }

        public IList<SweepLogger> ItsSweepLoggers
        {
            get
            {
                lock (_loggerDictionary)
                {
                    return _loggerDictionary.Values.ToList();
                }
            }
        }

        /// <summary>
        /// The number of sweep devices the manager lists now.
        /// </summary>
        public int DeviceCount
        {
            get
            {
                lock (_loggerDictionary)
                {
                    return _devices.Count;
                }
            }
        }

        public void Start()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            _deviceMonitors = _servicesContainer.ItsDeviceMonitors?.ToList() ?? new List<IDeviceMonitor<ISweepDevice>>();
            foreach (IDeviceMonitor<ISweepDevice> monitor in _deviceMonitors)
            {
                monitor.DeviceAddedEventHandler += OnDeviceAdded;
                monitor.DeviceRemovedEventHandler += OnDeviceRemoved;
            }

            _deviceStore = _servicesContainer.ItsDeviceStore;
            _deviceStore.Open();
        }

        private void OnDeviceAdded(object sender, EventPayload<ISweepDevice> e)
        {
            ISweepDevice device = e.ItsPayload;
            // The session keeps what its sweeps mean: the device's sweep configuration and the scale
            // of its readings (a device with no configuration yet leaves them at zero until its logger
            // takes them at the first sweep; one with no parameters may read any byte).
            IDeviceConfig config = device.ItsDeviceConfig;
            int maxRssi = device.ItsDeviceIdentifier.ItsParameters?.ItsMaxRssi ?? byte.MaxValue;
            var session = new SweepDeviceSessionInfo(GetNextSessionId())
            {
                ItsLiveFlag = true,
                ItsHardwareVersion = device.ItsHardwareVersion,
                ItsSerialNumber = device.ItsDeviceIdentifier.ItsSerialNumber,
                ItsStartTime = DateTime.Now,
                ItsStartingFrequencyKhz = config?.ItsStartFreqKhz ?? 0,
                ItsStepSizeHz = config?.ItsStepSizeHz ?? 0,
                ItsReadingsPerSweep = config?.ItsPointsPerSweep ?? 0,
                ItsAmplitudeOffsetDbm = device.ItsAmplitudeOffsetDbm,
                ItsAmplitudeResolutionDbm = device.ItsAmplitudeResolutionDbm,
                ItsMaxRssi = maxRssi,
                ItsDataCeiling = maxRssi
            };
            session.Initialize();
            // The program's kernel builds the logger, injecting the sweep data model it logs into.
            // It is started first, so that a logger the manager lists is always a running one.
            var logger = DependencyInjection.Instance.ItsKernel.Get<SweepLogger>();
            logger.Start(device, session);
            lock (_loggerDictionary)
            {
                _devices.Add(device);
                _loggerDictionary[session.ItsKey] = logger;
            }

            PublishDeviceList();
            // The device is sweeping into its session: the views show it live.
            _eventAggregator?.GetEvent<SweepDeviceInitializedEvent>().Publish(new DeviceManagerEventArgs(session, config));
        }

        private void OnDeviceRemoved(object sender, EventPayload<ISweepDevice> e)
        {
            List<KeyValuePair<int, SweepLogger>> removed;
            lock (_loggerDictionary)
            {
                removed = _loggerDictionary.Where(pair => pair.Value.ItsSweepDevice == e.ItsPayload).ToList();
            }

            // Stopped before they leave the dictionary, so a logger that is gone is never running.
            removed.ForEach(pair => pair.Value.Stop());
            lock (_loggerDictionary)
            {
                _devices.Remove(e.ItsPayload);
                removed.ForEach(pair => _loggerDictionary.Remove(pair.Key));
                _activeSweepLoggerIndex = -1;
            }

            PublishDeviceList();
            _eventAggregator?.GetEvent<SweepDeviceUninitializedEvent>().Publish(EventArgs.Empty);
        }

        private void PublishDeviceList()
        {
            List<ISweepDevice> devices;
            lock (_loggerDictionary)
            {
                devices = _devices.ToList();
            }
            _eventAggregator?.GetEvent<SweepDeviceListUpdatedEvent>().Publish(devices);
        }

        public Dictionary<string, string> CollectAppCloseData()
        {
            ISweepDevice device = ItsActiveSweepDevice;
            return new Dictionary<string, string>
            {
                { nameof(ItsActiveSweepDevice), device == null ? string.Empty : device.ItsHardwareVersion.ToString() }
            };
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            foreach (IDeviceMonitor<ISweepDevice> monitor in _deviceMonitors ?? Enumerable.Empty<IDeviceMonitor<ISweepDevice>>())
            {
                monitor.DeviceAddedEventHandler -= OnDeviceAdded;
                monitor.DeviceRemovedEventHandler -= OnDeviceRemoved;
            }

            ItsSweepLoggers.ToList().ForEach(logger => logger.Stop());
            _deviceStore?.Close();
        }
    }
}
