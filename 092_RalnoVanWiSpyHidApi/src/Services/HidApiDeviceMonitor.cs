using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.HidApi.Enumeration;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.WiSpy.HidApi.Services
{
    [Export(typeof(IDeviceMonitor<ISweepDevice>))]
    [Export(typeof(HidApiDeviceMonitor))]
    public class HidApiDeviceMonitor : IDeviceMonitor<ISweepDevice>, IDisposable
    {
        #region Private Fields

        private CancellationTokenSource _cancellationTokenSource;

        private static readonly object _isEnumeratedLock = new object();
        private static readonly object _isDisposedLock   = new object();

        private readonly List<ISweepDevice> _enumeratedDevices = new List<ISweepDevice>();
        private List< DeviceIdentifier  > _availableDevices    = new List<DeviceIdentifier>();

        public event EventHandler<EventPayload<ISweepDevice>> DeviceRemovedEventHandler;
        public event EventHandler<EventPayload<ISweepDevice>> DeviceAddedEventHandler;

        private const string AutoWispyArgument = "--auto {0} {1}";
        private const string Metrics = "Metrics";

        private const string LaunchArgumentFormat = "[launch argument format]";
        private const string DefaultFolder = "[default folder]";
        private const string RemovedFolderText = "[removed folder text]";
        private const string StartedArgument = "[started argument]";
        private const string NotStartedArgument = "[not started argument]";
        private const string ApplicationPathFormat = "[application path format]";
        private const string PrimaryApplicationFolder = "[primary application folder]";
        private const string SecondaryApplicationFolder = "[secondary application folder]";
        private const string ApplicationFileName = "[application file name]";

        private bool _eventStarted   = false;
        private bool _isDisposed     = false;
        private IEventAggregator _eventAggregator;

        private static readonly object _asyncStartupLock = new object();
        #endregion

        [ImportingConstructor]
        /// <summary>
        /// Initializes a new instance of the <see cref="HidApiDeviceMonitor"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        public HidApiDeviceMonitor(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        #region Async Polling
        /// <summary>
        /// Starts the HID API polling.
        /// </summary>
        /// <param name="deviceFilter">The device filter.</param>
        /// <param name="configs">The configs.</param>
        public async void Start(IDeviceFilter deviceFilter, Dictionary<string, object> configs = null)
        {
            lock (_asyncStartupLock)
            {
                // start polling and triggering events until told to stop
                _cancellationTokenSource = new CancellationTokenSource();
            }

            await Task.Run(() =>
            {
                // Reads the field on every loop. A second Start call replaces the source, so Stop
                // then cancels only the newest loop and earlier loops keep polling.
                while (!_cancellationTokenSource.Token.IsCancellationRequested)
                {
                    try
                    {
                        Enumerate(deviceFilter, configs);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex);
                    }

                    // Polls about four times a second; each pass holds the startup lock for the
                    // whole enumeration.
                    Thread.Sleep(250); // throttle things a little,
                }
            });

        }

        /// <summary>
        /// Stops the HidApi polling, i.e. monitoring.
        /// </summary>
        public void Stop()
        {
            if (_cancellationTokenSource != null)
            {
                // cancel the existing requested run.
                if (_cancellationTokenSource.Token.CanBeCanceled)
                {
                    _cancellationTokenSource.Cancel();
                }
            }

            // Disposes and clears without waiting for the polling task. A pass that is still
            // running can still add devices after this point.
            _enumeratedDevices.ForEach(device => device.Dispose());

            // also clear all the things.
            _enumeratedDevices.Clear();
            _availableDevices.Clear();
        }

        /// <summary>
        /// Gets a list of the enumerated devices.
        /// </summary>
        /// <value>The enumerated devices.</value>
        public List<ISweepDevice> ItsEnumeratedDevices { get { return _enumeratedDevices.ToList(); } }
        #endregion

        #region Core Polling Functionality

        /// <summary>
        /// Enumerates the connected WiSpy Devices.
        /// </summary>
        public void Enumerate(IDeviceFilter deviceFilter, Dictionary<string, object> configs = null)
        {
            // Shares the startup lock with Start, so a manual Enumerate call cannot overlap a
            // polling pass, and Start cannot swap the token source in the middle of a pass.
            lock (_asyncStartupLock)
            {
                // Generic-usage devices come first and metrics-usage devices follow. Equality of
                // DeviceIdentifier decides both newness and removal.
                var availableDevices = HidDevice.GetHidDevices((ushort)Usage.VendorGeneric, 0);

                var metrics = HidDevice.GetHidDevices((ushort)Usage.VendorMetrics, 0);
                if (metrics.Count > 0)
                {
                    availableDevices.AddRange(metrics);
                }

                // A device counts as new when it was absent from the previous pass. It stays known
                // even if it fails to open or fails the filter, so it is not retried until it
                // disappears and comes back.
                var newDevices = availableDevices.Where(IsNewDevice).ToList();
                NewlyConnectedDevices(deviceFilter, newDevices);

                // remove devices that are done being used, but haven't been handled yet.
                var missingDevices = _availableDevices.Where(device => !availableDevices.Contains(device)).ToList();
                RemoveDevices(missingDevices);

                lock (_isDisposedLock)
                {
                    // The snapshot is replaced only after additions and removals have been
                    // handled, because IsNewDevice and the missing-device check both compare
                    // against the previous pass.
                    _availableDevices = availableDevices;
                }
            }            
        }

        private bool IsNewDevice(DeviceIdentifier device)
        {
            return !_availableDevices.Contains(device);
        }

        private void RemoveDevices(ICollection<DeviceIdentifier> missingDevices)
        {
            var removedDevices = new List<ISweepDevice>();
            foreach (var missingDevice in missingDevices)
            {
                // Matching is by identifier, so a missing identifier that was never opened
                // produces no removed event.
                removedDevices.AddRange(_enumeratedDevices.Where(device => HidApiWiSpyDevice.GetIdentifierFor(device).Equals(missingDevice)));
            }

            lock(_isEnumeratedLock)
            {
                foreach (var removedDevice in removedDevices)
                {
                    // Removes every enumerated device whose identifier is missing, so after the
                    // first iteration this does nothing. Each collected device still gets exactly
                    // one removed event.
                    _enumeratedDevices.RemoveAll(device => missingDevices.Contains(HidApiWiSpyDevice.GetIdentifierFor(device)));
                    RaiseDeviceRemovedEvent(removedDevice);
                }
            }
        }

        /// <summary>
        /// Opens the newly connected WiSpy devices that pass the device filter and
        /// raises an added event for each of them.
        /// </summary>
        /// <param name="deviceFilter">The device filter.</param>
        /// <param name="currentDevices">The newly connected devices.</param>
        private void NewlyConnectedDevices(IDeviceFilter deviceFilter, List<DeviceIdentifier> currentDevices)
        {
            var openableDevices = FilterDevicesBasedOnTheFactThatSomeoneElseIsUsingTheWiSpy(currentDevices);

            // Launches only when every new device in this pass can be opened; if any of them is
            // held elsewhere, this pass does not launch. A pass with no new devices never launches
            // either.
            if (openableDevices.Count > 0 && openableDevices.Count == currentDevices.Count)
            {
                LaunchApplication();
            }

            foreach (var currentValue in openableDevices)
            {
                var hidDevice = new HidDevice();
                // Devices that fail to open are skipped silently, with no event.
                hidDevice.Open(currentValue);

                if (!hidDevice.IsOpen())
                {
                    continue;
                }

                // The filter runs only after a successful open, so a rejected device is opened
                // briefly and then closed.
                if (!deviceFilter.CanAccept(currentValue))
                {
                    // close the device if it doesn't match our filters.
                    hidDevice.Close();
                    continue;
                }

                var device = new HidApiWiSpyDevice(currentValue, hidDevice);

                // add to the list of connected devices and raise an event so clients can open it
                lock (_isEnumeratedLock)
                {
                    // The device is added before the event is raised, so handlers that read
                    // ItsEnumeratedDevices already see it.
                    _enumeratedDevices.Add(device);
                }
                RaiseDeviceAddedEvent(device);
            }
        }

        private List<DeviceIdentifier> FilterDevicesBasedOnTheFactThatSomeoneElseIsUsingTheWiSpy(IEnumerable<DeviceIdentifier> input)
        {
            var hidDevice = new HidDevice();
            // Only checks whether each device can be opened; the devices are not held open, so one
            // can still be taken by another process before it is opened below.
            return input.Where(hidDevice.CanBeOpened).ToList();
        }

        #region Event Notifications
        /// <summary>
        /// Raise an event to notify clients of a newly connected device
        /// </summary>
        /// <param name="device">
        /// An ISweepDevice that has been added
        /// </param>
        protected virtual void RaiseDeviceAddedEvent(ISweepDevice device)
        {
            var handler = DeviceAddedEventHandler;
            // Handlers run on the polling thread while the startup lock is held, so a handler that
            // calls Enumerate from another thread would block until the pass ends.
            handler?.Invoke(this, new EventPayload<ISweepDevice>(device));
        }

        /// <summary>
        /// Raise an event to notify clients of a removed WiSpy device
        /// </summary>
        /// <param name="device">
        /// An ISweepDevice that has been removed
        /// </param>
        protected virtual void RaiseDeviceRemovedEvent(ISweepDevice device)
        {
            var handler = DeviceRemovedEventHandler;
            handler?.Invoke(this, new EventPayload<ISweepDevice>(device));
        }
        #endregion

        #endregion

        /// <summary>
        /// Dispose the device monitor object
        /// </summary>
        public void Dispose()
        {
            // Dispose only stops polling and releases devices; the launch flag stays set.
            Stop();
        }

        #region Application Launch
        /// <summary>
        /// Starts the companion application once.
        /// </summary>
        private void LaunchApplication()
        {
            if (_isDisposed)
            {
                return;
            }
            // Set before the path lookup and the existence check, so the launch is tried at most
            // once per instance even when no application is found. Stop and Dispose never reset
            // this flag.
            _isDisposed = true;

            string applicationPath = FindApplicationPath();
            // Falls back to the default folder when the directory name comes back null or empty.
            string folder = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            if (string.IsNullOrEmpty(folder))
            {
                folder = DefaultFolder;
            }
            folder = folder.Replace(RemovedFolderText, "");

            // _eventStarted is never set in this class, so this always picks NotStartedArgument.
            string mode = _eventStarted ? StartedArgument : NotStartedArgument;
            string arguments = string.Format(LaunchArgumentFormat, folder, mode);

            if (string.Empty == applicationPath)
            {
                return;
            }

            var process = new Process();
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = applicationPath;
            startInfo.Arguments = arguments;
            process.StartInfo = startInfo;
            process.Start();
            // Disposing releases only this handle; the started process keeps running.
            process.Dispose();
        }

        /// <summary>
        /// Finds the installed companion application.
        /// </summary>
        /// <returns>The application path, or an empty string if it is not installed.</returns>
        private string FindApplicationPath()
        {
            // The primary location wins when both files exist.
            string primaryPath = string.Format(ApplicationPathFormat, PrimaryApplicationFolder, ApplicationFileName);
            string secondaryPath = string.Format(ApplicationPathFormat, SecondaryApplicationFolder, ApplicationFileName);

            if (File.Exists(primaryPath))
            {
                return primaryPath;
            }

            if (File.Exists(secondaryPath))
            {
                return secondaryPath;
            }

            return string.Empty;
        }
        #endregion
    }
}
