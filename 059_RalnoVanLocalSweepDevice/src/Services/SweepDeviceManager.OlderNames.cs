using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.SweepDeviceBase.Models;

namespace RalnoVan.Local.SweepDevice.Services
{
    /// <summary>
    /// The older names the main form drives the manager by, each working on the loggers and devices the
    /// manager holds.
    /// </summary>
    public partial class SweepDeviceManager
    {
        public int NumberOfDevicesConnected => DeviceCount;

        public ISweepDevice ActiveDevice => ItsActiveSweepDevice;

        /// <summary>The devices the manager lists now (a copy).</summary>
        public List<ISweepDevice> Devices
        {
            get
            {
                lock (_loggerDictionary)
                {
                    return _devices.ToList();
                }
            }
        }

        /// <summary>
        /// How many devices of each product the manager lists now (the product string the device reports,
        /// else its hardware version's name).
        /// </summary>
        public IDictionary<string, int> DeviceCounts =>
            Devices.GroupBy(device => string.IsNullOrEmpty(device.ItsDeviceIdentifier.ItsProductString)
                                          ? device.ItsHardwareVersion.ToString()
                                          : device.ItsDeviceIdentifier.ItsProductString)
                   .ToDictionary(group => group.Key, group => group.Count());

        /// <summary>Whether any logger is sweeping.</summary>
        public bool IsAcquiring => ItsSweepLoggers.Any(logger => logger.ItsRunningFlag == true);

        /// <summary>
        /// Makes the device the config fits the active one and applies the configs to it; a config that
        /// fits no listed device changes nothing.
        /// </summary>
        public void SetActiveDevice(IDeviceConfig primary, IDeviceConfig secondary)
        {
            if (primary == null)
            {
                return;
            }

            IList<SweepLogger> loggers = ItsSweepLoggers;
            int index = loggers.ToList().FindIndex(logger => logger.ItsSweepDevice != null
                                                             && primary.CanBeAppliedToDevice(logger.ItsSweepDevice.ItsDeviceIdentifier));
            if (index < 0)
            {
                return;
            }

            _activeSweepLoggerIndex = index;
            ApplyDeviceConfigs(primary, secondary);
        }

        /// <summary>Sets the active device's config and the one it alternates with (null for none).</summary>
        public void ApplyDeviceConfigs(IDeviceConfig primary, IDeviceConfig secondary)
        {
            ISweepDevice device = ItsActiveSweepDevice;
            if (device == null || primary == null)
            {
                return;
            }

            device.ItsDeviceConfig = primary;
            device.ItsPingPongConfig = secondary;
        }

        /// <summary>Stops every logger (the system goes to sleep); the devices stay listed.</summary>
        public void Suspend()
        {
            foreach (SweepLogger logger in ItsSweepLoggers.Where(logger => logger.ItsRunningFlag == true))
            {
                logger.Stop();
            }
        }

        /// <summary>Starts again every listed logger that is not running, on its device and session.</summary>
        public void Resume()
        {
            foreach (SweepLogger logger in ItsSweepLoggers.Where(logger => logger.ItsRunningFlag != true && logger.ItsSweepDevice != null))
            {
                logger.Start(logger.ItsSweepDevice, logger.ItsSweepDeviceSessionInfo);
            }
        }

        /// <summary>Marks the end time of every running logger's session (the capture was closed).</summary>
        public void CaptureSessionClosed()
        {
            foreach (SweepLogger logger in ItsSweepLoggers.Where(logger => logger.ItsSweepDeviceSessionInfo != null))
            {
                logger.ItsSweepDeviceSessionInfo.ItsEndTime = DateTime.Now;
            }
        }
        /// <summary>
        /// The preset configs the listed devices offer, keyed by config name (the first device's config
        /// where two devices offer one name).
        /// </summary>
        public SweepDeviceLibrary DeviceLibrary => new SweepDeviceLibrary(Devices);

        /// <summary>
        /// Stops every logger and drops the listed devices and their loggers (the analyzer is reset);
        /// a rescan lists the connected devices again.
        /// </summary>
        public void Clear()
        {
            // Stopped before they leave the dictionary, as a removed device's logger is.
            ItsSweepLoggers.ToList().ForEach(logger => logger.Stop());
            lock (_loggerDictionary)
            {
                _loggerDictionary.Clear();
                _devices.Clear();
                _activeSweepLoggerIndex = -1;
            }

            PublishDeviceList();
        }

        /// <summary>
        /// Brings the list in step with what the device monitors enumerate now: a listed device no
        /// monitor enumerates is removed, an enumerated device not listed is added (with its logger).
        /// </summary>
        public void RescanDevices()
        {
            List<ISweepDevice> enumerated = (_deviceMonitors ?? Enumerable.Empty<IDeviceMonitor<ISweepDevice>>())
                .SelectMany(monitor => monitor.ItsEnumeratedDevices ?? new List<ISweepDevice>())
                .Distinct()
                .ToList();
            List<ISweepDevice> listed = Devices;
            foreach (ISweepDevice device in listed.Except(enumerated))
            {
                OnDeviceRemoved(this, new EventPayload<ISweepDevice>(device));
            }

            foreach (ISweepDevice device in enumerated.Except(listed))
            {
                OnDeviceAdded(this, new EventPayload<ISweepDevice>(device));
            }
        }

        /// <summary>
        /// Makes active the logger that recorded the first of the sessions (the same session, else the
        /// device with the session's serial number); sessions no listed logger recorded change nothing.
        /// </summary>
        public void SetDevices(IEnumerable<SweepDeviceSessionInfo> sessions)
        {
            SweepDeviceSessionInfo session = sessions?.FirstOrDefault();
            if (session == null)
            {
                return;
            }

            List<SweepLogger> loggers = ItsSweepLoggers.ToList();
            int index = loggers.FindIndex(logger => logger.ItsSweepDeviceSessionInfo != null
                                                    && logger.ItsSweepDeviceSessionInfo.ItsKey == session.ItsKey);
            if (index < 0 && !string.IsNullOrEmpty(session.ItsSerialNumber))
            {
                index = loggers.FindIndex(logger => logger.ItsSweepDevice != null
                                                    && logger.ItsSweepDevice.ItsDeviceIdentifier.ItsSerialNumber == session.ItsSerialNumber);
            }

            if (index >= 0)
            {
                _activeSweepLoggerIndex = index;
            }
        }
    }
}
