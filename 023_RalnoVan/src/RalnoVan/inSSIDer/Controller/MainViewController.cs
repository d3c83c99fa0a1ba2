/*
 * Coordinates startup, event wiring and shutdown between a network controller and a view manager,
 * both imported through MEF and either possibly absent. The constructor builds the exception
 * handler and extension manager and fills the imports. Init prepares the network controller with
 * its filters, builds the main view with its extensions, wires events and readies every extension.
 * Run shows the device list and starts scanning. From then on, network events update the view, and
 * the view's scan toggle and closing call back into this controller. Dispose unhooks events, then
 * tears down in a fixed order and saves settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Forms;

using Mono.Options;

using RalnoVan.inSSIDer.Common;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Geo;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Views;
using RalnoVan.inSSIDer.ExceptionHandler;

namespace RalnoVan.inSSIDer.Controller
{
    class MainViewController : IExtensionConsumer, IDisposable
    {
        private ExceptionHandlerController MyExceptionHandler { get; set; }

        private ExtensionManager MyExtensionManager { get; set; }

        /// <summary>
        /// AllowDefault = true leaves this null when no export matches, which is why every use of
        /// it is guarded.
        /// </summary>
        [Import(typeof(INetworkController), AllowDefault = true)]
        private INetworkController MyNetworkController { get; set; }

        private NetworkTableViewController MyNetworkTableViewController { get; set; }

        [Import(typeof(IViewManager), AllowDefault = true)]
        private IViewManager MyViewManager { get; set; }

        /// <summary>
        /// Only builds objects and fills imports; Init and then Run must be called afterwards, in
        /// that order.
        /// </summary>
        internal MainViewController()
        {
            CreateInstances();
        }

        /// <summary>
        /// Reached from the view's closing event or the exception handler's disposing event.
        /// Handlers are detached first so no further events reach this controller during teardown.
        /// The network controller is shut down before it is disposed.
        /// </summary>
        public void Dispose()
        {
            UnHookEvents();

            MyNetworkTableViewController.Dispose();
            if (MyNetworkController != null)
            {
                MyNetworkController.Shutdown();
                MyNetworkController.Dispose();
            }

            // Must be last; there are events that depend on objects that can't be disposed until their events are finished
            MyExtensionManager.Dispose();
            // Settings are saved only after all components have been torn down.
            RalnoVan.inSSIDer.Common.SettingsFactory.SaveAllSettings();
        }

        /// <summary>
        /// Filtered access points reach the view only while scanning; lists that arrive in any
        /// other state are dropped, so the view keeps its last list.
        /// </summary>
        private void AccessPointsAvailableEvent(object sender, AccessPointsAvailableEventArgs e)
        {
            if (e.CurrentScanState == ScanningState.Scanning && MyViewManager != null)
                MyViewManager.MainView.MyAccessPointCollection = e.FilteredAccessPoints;
        }

        private void CreateInstances()
        {
            MyExceptionHandler = new ExceptionHandlerController();

            MyExtensionManager = new ExtensionManager(Assembly.GetExecutingAssembly());
            // Fills this instance's [Import] properties; it must run before the null checks below,
            // which read them.
            ExtensionManager.Satisfy(this);

            if (MyViewManager != null)
            {
                MyViewManager.Init();
                // The table view controller is created only when a view manager was imported.
                MyNetworkTableViewController = new NetworkTableViewController();
            }
        }

        /// <summary>
        /// The exception handler's disposing event is hooked only inside the view-manager branch,
        /// so without a view this controller never disposes on that event.
        /// </summary>
        private void HookupEvents()
        {
            if (MyViewManager != null)
            {
                MyViewManager.MainView.OnMainViewClosing += MainView_OnMainViewClosing;
                MyViewManager.MainView.NetworkScanStateChangedEvent += MainViewNetworkScanStateChangedEvent;
                MyExceptionHandler.OnDisposingEvent += OnExceptionHandlerDispose;
            }

            if (MyNetworkController != null)
            {
                MyNetworkController.NetworkScanStateChangedEvent += NetworkScanStateChangedEvent;
                MyNetworkController.AccessPointsAvailableEvent += AccessPointsAvailableEvent;
                MyNetworkController.RunningNetworkDeviceRemovedEvent += RunningNetworkDeviceRemovedEvent;
                MyNetworkController.NetworkDeviceAddedEvent += NetworkDeviceAddedEvent;
                MyNetworkController.NetworkDeviceRemovedEvent += NetworkDeviceRemovedEvent;
            }
        }

        internal void Init()
        {
            MyExceptionHandler.Init();

            if (MyNetworkController != null)
            {
                // Only filters reported compatible with version 1.0 are passed to the network
                // controller.
                IEnumerable<Lazy<INetworkDataConsumerExtension, IInssiderExtensionMetadata>> compatibleFilters =
                    MyExtensionManager.GetCompatibleNetworkFilters(new Version(1, 0));
                MyNetworkController.Init(compatibleFilters);
            }

            if (MyViewManager != null)
            {
                List<Lazy<IExtension, IInssiderExtensionMetadata>> compatibleExtensions = 
                    MyExtensionManager.GetCompatibleExtensions(new Version(1, 0));
                MyViewManager.MainView.InitializeComponents(compatibleExtensions);
            }

			// Events are wired only after the controller and view are initialized, and extensions
			// are readied last.
			HookupEvents();

			PingExtensions(MyExtensionManager.GetAllExtensions());
        }

        /// <summary>
        /// e.Message is the device chosen in the view; the new state is derived from the
        /// controller, not from the event.
        /// </summary>
        private void MainViewNetworkScanStateChangedEvent(object sender, 
            SingleMessageEventArgs<WirelessNetworkDevice> e)
        {
            if (MyNetworkController == null)
                return;

            // Scanning flips to Ready, while Ready, None or any other state flips to Scanning.
            ScanningState toggleState = (MyNetworkController.CurrentNetworkScanState == ScanningState.Scanning)
                ? ScanningState.Ready
                : ScanningState.Scanning;

            MyNetworkController.ToggleScanState(e.Message, toggleState);
        }

        private void MainView_OnMainViewClosing(object sender, EventArgs e)
        {
            Dispose();
        }

        private void NetworkDeviceAddedEvent(object sender, DeviceCountAlteredEventArgs e)
        {
            // The event's devices are copied into a new list because UpdateWirelessDevices takes
            // an IList; both removal handlers do the same.
            UpdateWirelessDevices(new List<WirelessNetworkDevice>(e.AvailableDevices));
        }

        private void NetworkDeviceRemovedEvent(object sender, DeviceCountAlteredEventArgs e)
        {
            UpdateWirelessDevices(new List<WirelessNetworkDevice>(e.AvailableDevices));
        }

        private void NetworkScanStateChangedEvent(object sender, SingleMessageEventArgs<ScanningState> e)
        {
            // A None state is not forwarded, so the view keeps its previous scan state.
            if (e.Message != ScanningState.None && MyViewManager != null)
                MyViewManager.MainView.SwitchNetworkScanState(e.Message);
        }

        private void OnExceptionHandlerDispose(object sender, EventArgs eventArgs)
        {
            Dispose();
        }

        /// <summary>
        /// Reading Value creates each extension lazily before GetReady is called on it; a null
        /// sequence is skipped.
        /// </summary>
        private static void PingExtensions(IEnumerable<Lazy<IExtension, IInssiderExtensionMetadata>> extensions)
        {
            if (extensions != null)
            {
                foreach (Lazy<IExtension, IInssiderExtensionMetadata> extension in extensions)
                    extension.Value.GetReady();
            }
        }

        internal void Run()
        {
            if (MyNetworkController != null)
            {
                // The device list reaches the view before scanning starts, and the main view runs
                // last.
                UpdateWirelessDevices(MyNetworkController.MyWirelessDevices);
                MyNetworkController.InitializeScan();
            }

            if (MyViewManager != null)
                MyViewManager.MainView.Run();
        }

        private void RunningNetworkDeviceRemovedEvent(object sender, DeviceCountAlteredEventArgs e)
        {
            UpdateWirelessDevices(new List<WirelessNetworkDevice>(e.AvailableDevices));
        }

        /// <summary>
        /// Mirrors HookupEvents under the same conditions, so each removal matches an earlier
        /// subscription.
        /// </summary>
        private void UnHookEvents()
        {
            if (MyViewManager != null)
            {
                MyViewManager.MainView.OnMainViewClosing -= MainView_OnMainViewClosing;
                MyViewManager.MainView.NetworkScanStateChangedEvent -= MainViewNetworkScanStateChangedEvent;
                MyExceptionHandler.OnDisposingEvent -= OnExceptionHandlerDispose;
            }

            if (MyNetworkController != null)
            {
                MyNetworkController.NetworkScanStateChangedEvent -= NetworkScanStateChangedEvent;
                MyNetworkController.AccessPointsAvailableEvent -= AccessPointsAvailableEvent;
                MyNetworkController.RunningNetworkDeviceRemovedEvent -= RunningNetworkDeviceRemovedEvent;
                MyNetworkController.NetworkDeviceAddedEvent -= NetworkDeviceAddedEvent;
                MyNetworkController.NetworkDeviceRemovedEvent -= NetworkDeviceRemovedEvent;
            }
        }

        private void UpdateWirelessDevices(IList<WirelessNetworkDevice> devices)
        {
            // A null or empty list is ignored, so the view keeps showing its previous devices.
            if (devices == null || devices.Count == 0 || MyViewManager == null)
                return;

            MyViewManager.MainView.MyWirelessDevices = devices;
            // The active device is read from the network controller after the list is set, so it
            // can be chosen from the new devices.
            MyViewManager.MainView.SetActiveDevice(MyNetworkController.MyActiveWirelessDevice);
        }
    }
}
