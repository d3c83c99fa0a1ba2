/*
 * Tracks wireless scanning for the application: it picks the active wireless device, starts and
 * stops a background scanner, and turns each batch of scan data into a list of access points that
 * is passed through extension filters and broadcast to subscribers. Device add and remove
 * callbacks from the network manager update the device list, the active device and the scan state.
 * Each scan state change, device change and filtered access point list is raised as an event, and
 * some of them are also queued as user notifications. The expected order is constructor, then Init
 * with the extensions, then InitializeScan, and finally Shutdown and Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using RalnoVan.inSSIDer.Common;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.Diagnostics;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Notification;
using RalnoVan.inSSIDer.NetworkManager.Model;
using RalnoVan.inSSIDer.View.Utilities;
using AccessPoint = RalnoVan.inSSIDer.NetworkManager.Model.AccessPoint;

namespace RalnoVan.inSSIDer.NetworkManager
{
    /// <summary>
    /// MEF shares one instance of this part within its container, so every importer sees the same
    /// controller, scan state and access point lists.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NetworkController : IExtensionConsumer, INetworkController, IDisposable
    {
        public event EventHandler<AccessPointsAvailableEventArgs> AccessPointsAvailableEvent;
        public event EventHandler<DeviceCountAlteredEventArgs> NetworkDeviceAddedEvent;
        public event EventHandler<DeviceCountAlteredEventArgs> NetworkDeviceRemovedEvent;
        public event EventHandler<SingleMessageEventArgs<ScanningState>> NetworkScanStateChangedEvent;
        public event EventHandler<DeviceCountAlteredEventArgs> RunningNetworkDeviceRemovedEvent;
        public event EventHandler<SingleMessageEventArgs<System.Collections.ObjectModel.ReadOnlyCollection<WirelessNetworkDevice>>> WirelessDevicesAvailableEvent;

        private void BroadcastAccessPointsAvailableEvent(AccessPointsAvailableEventArgs args)
        {
            // Copying the delegate to a local before the null check keeps a handler that
            // unsubscribes on another thread from causing a null reference between the check and
            // the call.
            var temp = AccessPointsAvailableEvent;
            if (temp != null)
                temp(this, args);
        }

        private void BroadcastNetworkDeviceAddedEvent(DeviceCountAlteredEventArgs args)
        {
            var temp = NetworkDeviceAddedEvent;
            if (temp != null)
                temp(this, args);

            // The notification is queued only after every subscriber has handled the event.
            NotifyDeviceAddedEvent(args.AlteredDevice);
        }

        private void BroadcastNetworkDeviceRemovedEvent(DeviceCountAlteredEventArgs args)
        {
            var temp = NetworkDeviceRemovedEvent;
            if (temp != null)
                temp(this, args);

            NotifyDeviceRemovedEvent(args.AlteredDevice);
        }

        private void BroadcastNetworkScanStateChangedEvent(SingleMessageEventArgs<ScanningState> args)
        {
            var temp = NetworkScanStateChangedEvent;
            if (temp != null)
                temp(this, args);

            SendScanStateNotification(args.Message);
        }

        private void BroadcastRunningNetworkDeviceRemovedEvent(DeviceCountAlteredEventArgs args)
        {
            var temp = RunningNetworkDeviceRemovedEvent;
            if (temp != null)
                temp(this, args);

            NotifyRunningDeviceRemovedEvent(args.AlteredDevice);
        }

        private void BroadcastWirelessDevicesAvailableEvent(SingleMessageEventArgs<System.Collections.ObjectModel.ReadOnlyCollection<WirelessNetworkDevice>> args)
        {
            var temp = WirelessDevicesAvailableEvent;
            if (temp != null)
                temp(this, args);
        }

        /// <summary>
        /// Static, so the one-time startup notification is sent once per process, not once per
        /// controller instance.
        /// </summary>
        static private bool _sentStartupMessage;

        /// <summary>
        /// AllowDefault lets composition succeed without a handler; SendNotification then silently
        /// drops messages.
        /// </summary>
        [Import(typeof(INotificationHandler), AllowDefault = true)]
        private INotificationHandler MyNotificationHandler { get; set; }

        private void NotifyDeviceAddedEvent(WirelessNetworkDevice device)
        {
            // A change event with no altered device produces no notification, although the
            // broadcast to subscribers has already happened.
            if (device == null)
                return;

            var notification = new InssiderNotification("Network Controller", "Wireless Device Added",
                string.Format("A new wireless device '{0}' has been added.", device.Driver),
                NotificationType.Info
            );

            SendNotification(notification);
        }

        private void NotifyDeviceRemovedEvent(WirelessNetworkDevice device)
        {
            if (device == null)
                return;

            var notification = new InssiderNotification("Network Controller", "Wireless Device Removed",
                string.Format("Wireless device '{0}' has been removed.", device.Driver),
                NotificationType.Info
            );

            SendNotification(notification);
        }

        private void NotifyRunningDeviceRemovedEvent(WirelessNetworkDevice device)
        {
            if (device == null)
                return;

            var notification = new InssiderNotification("Network Controller", "Running Wireless Device Removed",
                string.Format("Wireless device '{0}' that was used for scanning has been removed.", device.Driver),
                NotificationType.Info
            );

            SendNotification(notification);
        }

        private void SendNotification(InssiderNotification notification)
        {
            if (MyNotificationHandler != null)
                MyNotificationHandler.Queue(notification);
        }

        private void SendScanStateNotification(ScanningState state)
        {
            // None and FirstRun are internal start-up states and are never reported to the user.
            if (state == ScanningState.None || state == ScanningState.FirstRun)
                return;
            // The first reportable state becomes the startup message. For example, FirstRun then
            // Stop gives a debug "WiFi Scan: Stop", and a later Scan gives an info notification.
            if (!_sentStartupMessage)
            {
                SendStartupNotification(state);
                _sentStartupMessage = true;
            }
            else if (state == ScanningState.Scan || state == ScanningState.Stop)
                SendNotification(new InssiderNotification("Network Controller", "WiFi Scan State Changed", 
                    string.Format("WiFi Scan Current State: {0}", state), NotificationType.Info));
        }

        private void SendStartupNotification(ScanningState state)
        {
            var notification = new InssiderNotification("Network Controller", "WiFi scan startup", 
                string.Format("WiFi Scan: {0}", (state == ScanningState.Scan ? ScanningState.Scan : ScanningState.Stop)), NotificationType.Debug);
            
            SendNotification(notification);
        }

        private ScanningState _currentNetworkScanningState;

        public ScanningState CurrentNetworkScanState
        {
            get { return _currentNetworkScanningState; }
            // Every assignment raises the event and may queue a notification, even when the value
            // does not change.
            private set
            {
                _currentNetworkScanningState = value;
                BroadcastNetworkScanStateChangedEvent(new SingleMessageEventArgs<ScanningState>(_currentNetworkScanningState));
            }
        }
        public bool HasNetworkManager { get; private set; }
        /// <summary>
        /// Maps a hardware address to its access point so repeated sightings add to one object's
        /// history instead of creating a new one; it is emptied only by Start.
        /// </summary>
        private Dictionary<string, IAccessPoint> MyAccessPointCache { get; set; }
        /// <summary>
        /// The current scan result, rebuilt in place on each data batch; the list object is kept,
        /// so read-only wrappers of it stay current.
        /// </summary>
        public List<IAccessPoint> MyAccessPointCollection { get; private set; }
        public WirelessNetworkDevice MyActiveWirelessDevice { get; private set; }
        private IEnumerable<Lazy<INetworkDataConsumerExtension, IInssiderExtensionMetadata>> MyFilters { get; set; }
        private NetworkDataFactory MyNetworkDataFactory { get; set; }
        private RalnoVan.inSSIDer.Common.Network.NetworkManager MyNetworkManager { get; set; }
        private NetworkManagerFactory MyNetworkManagerFactory { get; set; }
        private NetworkScanner MyNetworkScanner { get; set; }
        /// <summary>
        /// Holds the previous batch's access points while a new batch is merged, so those not seen
        /// again can still be kept when they are not dead.
        /// </summary>
        private List<IAccessPoint> MyOldAccessPointCollection { get; set; }
        private List<WirelessNetworkDevice> _myWirelessDevices;

        public List<WirelessNetworkDevice> MyWirelessDevices
        {
            get { return _myWirelessDevices; }
            // Assigning a list always broadcasts a read-only view of it, so the value must not be
            // null.
            private set
            {
                _myWirelessDevices = value;
                BroadcastWirelessDevicesAvailableEvent(new SingleMessageEventArgs<System.Collections.ObjectModel.ReadOnlyCollection<WirelessNetworkDevice>>(_myWirelessDevices.AsReadOnly()));
            }
        }

        private void InvokeDeviceAddedEvent(DeviceCountAlteredEventArgs args)
        {
            // The first device to appear moves the controller out of None or FirstRun into Stop,
            // making scanning available.
            if (CurrentNetworkScanState != ScanningState.Scan && CurrentNetworkScanState != ScanningState.Stop)
                CurrentNetworkScanState = ScanningState.Stop;

            BroadcastNetworkDeviceAddedEvent(args);
        }

        private void InvokeDeviceRemovedEvent(DeviceCountAlteredEventArgs args)
        {
            // With no devices left the state goes back to FirstRun, the same state Init sets.
            if (MyWirelessDevices.Count == 0)
                CurrentNetworkScanState = ScanningState.FirstRun;

            BroadcastNetworkDeviceRemovedEvent(args);
        }

        private void InvokeRunningDeviceRemovedEvent(DeviceCountAlteredEventArgs args)
        {
            BroadcastRunningNetworkDeviceRemovedEvent(args);
        }

        public NetworkController()
        {
            // The hardware address saved by SaveSettings is used to restore the previously active
            // device.
            Initialize(SettingsFactory.ActiveWirelessInterface);
        }

        public void Dispose()
        {
            UnHookEvents();
        }

        public void EnforceFilter()
        {
            UpdateNetworkCollectionChanged();
        }

        public void Init(IEnumerable<Lazy<INetworkDataConsumerExtension, IInssiderExtensionMetadata>> networkExtensions)
        {
            if (MyNetworkManager != null)
                MyNetworkManager.Init();

            // This assignment raises the scan state event but sends no notification, because
            // FirstRun is skipped.
            CurrentNetworkScanState = ScanningState.FirstRun;

            // UpdateNetworkCollectionChanged and UnHookEvents iterate this sequence, and it is
            // only set here, so Init must run before scan data arrives or the controller is
            // disposed.
            MyFilters = networkExtensions;

            foreach (var extension in MyFilters)
            {
                extension.Value.FilterUpdateEvent += FilterUpdateEvent;
            }
        }

        public void InitializeScan()
        {
            // With no devices the scan always starts stopped; otherwise the saved ScanOnStartup
            // setting decides between Scan and Stop.
            var state = (MyWirelessDevices == null || MyWirelessDevices.Count == 0)
                            ? ScanningState.Stop
                            : (SettingsFactory.ScanOnStartup ? ScanningState.Scan : ScanningState.Stop);

            ToggleScanState(MyActiveWirelessDevice, state);
        }

        public void Shutdown()
        {
            // Stopping first means SaveSettings reads the scan state as it was before shutdown,
            // since Stop does not change CurrentNetworkScanState.
            Stop();
            SaveSettings();
        }

        public void ToggleAccessPointsVisibility(bool visible)
        {
            foreach (var ap in MyAccessPointCollection)
            {
                ap.IsGraph = visible;
            }
        }

        public void ToggleScanState(WirelessNetworkDevice device, ScanningState state)
        {
            MyActiveWirelessDevice = device;
            // The new state is broadcast before the scanner is stopped or restarted.
            CurrentNetworkScanState = state;

            // The scanner is always stopped, so choosing Scan again restarts it, and Start clears
            // the access point lists and cache.
            Stop();

            if (CurrentNetworkScanState == ScanningState.Scan)
            {
                Start();
            }
        }

        private IEnumerable<IAccessPoint> FetchOldLiveAccessPoints()
        {
            // Before any previous batch exists, nothing is carried forward.
            if (MyOldAccessPointCollection == null)
                return new List<IAccessPoint>();

            return MyOldAccessPointCollection.Where<IAccessPoint>(e => !e.IsDead);
        }

        private void FilterUpdateEvent(object sender, EventArgs e)
        {
            EnforceFilter();
        }

        private void HookupEvents()
        {
            // Without a network manager no scanner events are wired, and Start and Stop do
            // nothing.
            if (!HasNetworkManager)
                return;
            MyNetworkScanner.NetworkDataAvailableEvent += NetworkScannerNetworkDataAvailableEvent;
            MyNetworkManager.DeviceAddedEvent += NetworkManagerDeviceAdded;
            MyNetworkManager.DeviceRemovedEvent += NetworkManagerDeviceRemoved;
        }

        private void Initialize(string prevInterface)
        {
            CurrentNetworkScanState = ScanningState.None;

            MyAccessPointCollection = new List<IAccessPoint>();
            MyOldAccessPointCollection = new List<IAccessPoint>();
            MyAccessPointCache = new Dictionary<string, IAccessPoint>();

            MyNetworkManagerFactory = new NetworkManagerFactory();
            MyNetworkManager = MyNetworkManagerFactory.GetNetworkManager();
            // All device and scanning work below depends on this flag; with no manager the device
            // list stays null.
            HasNetworkManager = (MyNetworkManager == null) ? false : true;

            if (HasNetworkManager)
                PopulateWirelessDeviceList(prevInterface);

            MyNetworkDataFactory = new NetworkDataFactory();
            MyNetworkScanner = new NetworkScanner(MyNetworkDataFactory);
            HookupEvents();

            // The spark point limit is set on the shared NetworkManager type and applies to every
            // instance.
            Common.Network.NetworkManager.MaxSparkPoints = SettingsFactory.MaxSparkPoints;
        }

        private void NetworkManagerDeviceAdded(DeviceCountAlteredEventArgs args)
        {
            // A newly added device only becomes active when none was selected, so an existing
            // choice is kept.
            if (MyActiveWirelessDevice == null)
                MyActiveWirelessDevice = args.AlteredDevice;

            MyWirelessDevices = new List<WirelessNetworkDevice>(args.AvailableDevices);

            InvokeDeviceAddedEvent(args);
        }

        private void NetworkManagerDeviceRemoved(DeviceCountAlteredEventArgs args)
        {
            if (args == null)
                return;

            bool isDeviceRunning = false;
            // The device list is replaced before the active device is compared, so the replacement
            // below is taken from the updated device set.
            MyWirelessDevices = new List<WirelessNetworkDevice>(args.AvailableDevices);

            if (MyActiveWirelessDevice == args.AlteredDevice)
            {
                // Removing the active device while scanning stops the scanner and reports the
                // removal through the running-device event instead of the ordinary one.
                if (CurrentNetworkScanState == ScanningState.Scan)
                {
                    Stop();
                    CurrentNetworkScanState = ScanningState.Stop;
                    isDeviceRunning = true;
                }
                // The first device reported by the manager replaces the removed one, or null when
                // none remain.
                MyActiveWirelessDevice = (MyWirelessDevices.Count > 0) ? MyNetworkManager.GetWirelessDevices().First() : null;
            }

            // Only the ordinary removal path can reset the state to FirstRun when no devices
            // remain; the running path leaves it at Stop.
            if (isDeviceRunning)
                InvokeRunningDeviceRemovedEvent(args);
            else
                InvokeDeviceRemovedEvent(args);
        }

        private void NetworkScannerNetworkDataAvailableEvent(object sender, IncomingDataEventArgs<NetworkData> e)
        {
            if (e.MyDataCollection == null)
                return;

            // Snapshot of the previous result; access points seen again in this batch are removed
            // from it as they are matched.
            MyOldAccessPointCollection.Clear();
            MyOldAccessPointCollection.AddRange(MyAccessPointCollection);

            MyAccessPointCollection.Clear();

            foreach (NetworkData networkData in e.MyDataCollection)
            {
                // Entries without a hardware address cannot be keyed in the cache and are skipped.
                if (networkData == null || networkData.HwAddress == null)
                    continue;

                IAccessPoint accessPoint;
                if (MyAccessPointCache.TryGetValue(networkData.HwAddress, out accessPoint))
                {
                    accessPoint.AddNetworkToHistory(networkData);
                    MyOldAccessPointCollection.Remove(accessPoint);
                }
                else
                {
                    accessPoint = new AccessPoint(networkData) { MyColor = ColorFactory.GetInstance().CreateColor(accessPoint) };
                    MyAccessPointCache.Add(networkData.HwAddress, accessPoint);
                }

                MyAccessPointCollection.Add(accessPoint);
                // After the loop this holds the last-seen time of the last access point in the
                // batch.
                Common.Network.NetworkManager.LatestNetworkDataTimestamp = accessPoint.MyLastSeenTimeStamp;
            }

            // Unmatched previous entries that are not dead are kept. For example, previous A, B, C
            // and a batch of A and D give A, D, then B and C if they are not dead.
            MyAccessPointCollection.AddRange(FetchOldLiveAccessPoints());

            UpdateNetworkCollectionChanged();
        }

        private void PopulateWirelessDeviceList(string prevInterface)
        {
            // The manager's device list is copied, so later changes to it do not affect this list.
            MyWirelessDevices = new List<WirelessNetworkDevice>(MyNetworkManager.GetWirelessDevices());
            if (MyWirelessDevices.Count > 0)
            {
                WirelessNetworkDevice wnd = null;

                if (!string.IsNullOrEmpty(prevInterface))
                    wnd = MyWirelessDevices.Where(e => e.HwAddress.Equals(prevInterface)).FirstOrDefault<WirelessNetworkDevice>();

                wnd = wnd ?? MyWirelessDevices.First<WirelessNetworkDevice>();

                MyActiveWirelessDevice = wnd;
            }
        }

        private void SaveSettings()
        {
            // Read back by InitializeScan on the next start to decide whether to scan immediately.
            SettingsFactory.ScanOnStartup = CurrentNetworkScanState == ScanningState.Scan;

            WirelessNetworkDevice wnd = MyActiveWirelessDevice;
            // An empty string is stored when no device is active, and PopulateWirelessDeviceList
            // then falls back to the first device.
            SettingsFactory.ActiveWirelessInterface = wnd == null ? string.Empty : wnd.HwAddress;
        }

        private void Start()
        {
            if (!HasNetworkManager)
                return;

            // Clearing the cache as well means access points found after a restart are created
            // anew, with fresh history and color.
            MyOldAccessPointCollection.Clear();
            MyAccessPointCollection.Clear();
            MyAccessPointCache.Clear();

            // The data factory must know the device before the scanner starts producing data.
            MyNetworkDataFactory.MyWirelessDevice = MyActiveWirelessDevice;
            MyNetworkScanner.Start(null, ThreadPriority.AboveNormal);
        }

        private void Stop()
        {
            if (HasNetworkManager)
                MyNetworkScanner.Stop();
        }

        private void UnHookEvents()
        {
            if (!HasNetworkManager)
                return;

            MyNetworkScanner.NetworkDataAvailableEvent -= NetworkScannerNetworkDataAvailableEvent;
            MyNetworkManager.DeviceAddedEvent -= NetworkManagerDeviceAdded;
            MyNetworkManager.DeviceRemovedEvent -= NetworkManagerDeviceRemoved;

            // Filters were subscribed in Init and are detached here together with the manager and
            // scanner events.
            foreach (var extension in MyFilters)
                extension.Value.FilterUpdateEvent -= FilterUpdateEvent;
        }

        private void UpdateNetworkCollectionChanged()
        {
            // The read-only wrapper over the live list is the unfiltered view given to every
            // filter and to subscribers.
            var rocoll = new System.Collections.ObjectModel.ReadOnlyCollection<IAccessPoint>(MyAccessPointCollection);
            var result = MyAccessPointCollection;
            foreach (var filter in MyFilters)
                result = filter.Value.Consume(rocoll, result);

            BroadcastAccessPointsAvailableEvent(new AccessPointsAvailableEventArgs(rocoll, result, CurrentNetworkScanState));
        }
    }
}
