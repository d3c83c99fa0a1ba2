/*
 * Keeps the list of visible Wi-Fi access points that the UI binds to, and feeds it from the data
 * window and the network scanner. The single instance opens the WLAN client in Initialize, creates
 * the NetworkDatabaseHandler, and subscribes to the DataWindow's time-span and data events. Each
 * incoming batch reaches LogNetworkData, which runs on the toolstrip's UI thread. There it drops
 * stale entries, merges the new readings, gives new access points a vendor, alias and colour, and
 * raises the added and updated events. A timer marks entries stale when they have gone a whole
 * interval without an update, so they are removed on the next batch. The lock object guards the
 * binding list between the timer thread, worker threads and the UI thread.
 */
namespace RalnoVan.Model.Network {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using log4net;
    using log4net.Config;
    using ManagedWifi;
    using RalnoVan.Controller;
    using RalnoVan.Diagnostics;
    using RalnoVan.View;
    using RalnoVan.WiSpy;

    public sealed class NetworkManager
    {
        /// <summary>
        /// Batches smaller than this are merged on the calling thread; larger ones are handed to a
        /// new thread in the two data handlers.
        /// </summary>
        private const int MINIMUM_NOTIFIED_PACKETS = 20;

        public INetworkDataFactory MyNetworkFactory;
        /// <summary>
        /// Every access point seen since start-up, kept after it leaves MyDataModel so that a
        /// returning access point gets back its earlier colour.
        /// </summary>
        public List<AccessPoint> SeenAPs;

        /// <summary>
        /// Makes sure the missing-library message box appears at most once for this instance,
        /// however often Initialize is retried.
        /// </summary>
        private bool billedOnDllNotFoundException = false;
        /// <summary>
        /// Holds the logging flag for MyLogNetworkData while no database handler exists, and is
        /// passed to the handler when Initialize creates it.
        /// </summary>
        private bool isEmpty = true;
        private bool isInitialized;
        /// <summary>
        /// When set, the next LogNetworkData call clears the whole table before merging its batch,
        /// then clears the flag.
        /// </summary>
        private bool resetDataFlag = false;
        private static NetworkManager instance;
        /// <summary>
        /// Counts constructions so that Instance throws if a second manager would ever be created.
        /// </summary>
        private static int instanceCount;
        private static ILog log;
        private AdapterVendors adapterVendors;
        private EventHandler<AccessPointAddedEventArgs> accessPointAddedEvent;
        private string logDatabase;
        /// <summary>
        /// Guards MyDataModel across the refresh timer's pool thread, the UI thread and the worker
        /// threads from the data handlers.
        /// </summary>
        private object mylock = new object();
        private SortableBindingList<AccessPoint> myTableToOperateOn;
        private NetworkDatabaseHandler myNetworkDatabaseHandler;
        private NetworkInterfaceSelectorToolstrip myNetworkInterfaceSelectorToolstrip;
        
        // This timer is used to clean non refreshed values
        private System.Timers.Timer myRefreshTimer;
        private int myStaleApTimerInterval;
        private EventHandler<EventArgs> networkDataUpdatedEvent;
        private WlanClient myWlanClient;

        private NetworkManager()
        {
            this.MyDataModel = new SortableBindingList<AccessPoint>();
            this.SeenAPs = new List<AccessPoint>();
            this.IsInitialized = false;

            
            this.myRefreshTimer = new System.Timers.Timer();
            this.myRefreshTimer.AutoReset = true;
            this.myRefreshTimer.Enabled = true;
            this.myRefreshTimer.Elapsed += this.RefreshTimer_Elapsed;
            // Goes through the property, so the timer interval becomes 120000 ms (two minutes) and
            // the timer stays enabled.
            this.MyStaleApTimerInterval = 120000;
        }

        private delegate void RefreshDelegate();

        private delegate void UpdateDataDelegate(IEnumerable<INetworkData> dataList);
        
        #region Event Handlers
        public event EventHandler<AccessPointAddedEventArgs> AccessPointAddedEvent
        {
            add
            {
                EventConnectionRegistry.Instance.Connect();
                this.accessPointAddedEvent += value;
            }

            remove
            {
                EventConnectionRegistry.Instance.Disconnect();
                this.accessPointAddedEvent -= value;
            }
        }

        public event EventHandler<EventArgs> NetworkDataUpdatedEvent
        {
            add
            {
                EventConnectionRegistry.Instance.Connect();
                this.networkDataUpdatedEvent += value;
            }

            remove
            {
                EventConnectionRegistry.Instance.Disconnect();
                this.networkDataUpdatedEvent -= value;
            }
        }

        //For internal use only
        private void OnAccessPointAddedEvent(AccessPointAddedEventArgs e)
        {
            EventHandler<AccessPointAddedEventArgs> tmpEvent = this.accessPointAddedEvent;
            if (tmpEvent != null)
                tmpEvent.Invoke(this, e);
        }

        //For internal use only
        private void OnNetworkDataUpdatedEvent()
        {
            EventHandler<EventArgs> tmpEvent = this.networkDataUpdatedEvent;
            if (tmpEvent != null)
            {
                // Subscribers run while the lock is held, so no stale-removal or merge can change
                // the list between the sort and their handling of it.
                lock (mylock)
                {
                    this.MyDataModel.Sort();
                    tmpEvent.Invoke(this, new EventArgs());
                }
            }
        }
     
        #endregion

        #region Properties
        public static NetworkManager Instance
        {
            get
            {
                // Locking on the type makes the null check and creation atomic when several
                // threads ask for the instance at once.
                lock (typeof(NetworkManager))
                {
                    if (instance == null)
                    {
                        if (instanceCount > 0) throw new Exception(Strings.NetworkManager_Mutiple_NetworkManagers_Exist);

                        instanceCount++;

                        instance = new NetworkManager();
                    }

                    return instance;
                }
            }
        }

        public bool IsInitialized
        {
            get { return this.isInitialized; }
            private set { this.isInitialized = value; }
        }

        public string LogDatabase
        {
            get { return this.logDatabase; }
            set { this.logDatabase = value; }
        }

        public AdapterVendors MyAdapterVendors
        {
            get
            {
                // The vendor table is built on first use. If that fails, the warning is logged and
                // shown, the field stays null, and the next access tries again. LogNetworkData
                // skips vendor lookup while it is null.
                if (this.adapterVendors == null)
                {
                    try
                    {
                        this.adapterVendors = NetworkUtilities.CreateVendorLookup();
                    }
                    catch (Exception ex)
                    {
                        NetworkManager.Log.Warn(ex.ToString());
                        DialogResult result = MessageBox.Show(ex.Message, Strings.RalnoVan_Software_Library_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                return this.adapterVendors;
            }
        }

        public SortableBindingList<AccessPoint> MyDataModel
        {
            get { return this.myTableToOperateOn; } 
            set { this.myTableToOperateOn = value; }
        }

        private static ILog Log
        {
            get
            {
                if (log == null)
                {
                    XmlConfigurator.Configure();
                    log = LogManager.GetLogger(Strings.NetworkManager_NetworkManager_);
                }

                return log;
            }
        }

        public bool MyLogNetworkData
        {
            // When a handler exists, its flag is read back and copied into isEmpty. This keeps the
            // cached value in line with the handler for any later Initialize.
            get { return this.MyNetworkDatabaseHandler != null ? this.isEmpty = this.MyNetworkDatabaseHandler.MyLogNetworkData : this.isEmpty; }
            set
            {
                this.isEmpty = value;

                if (this.MyNetworkDatabaseHandler != null) 
                    this.MyNetworkDatabaseHandler.MyLogNetworkData = this.isEmpty;
            }
        }

        public NetworkDatabaseHandler MyNetworkDatabaseHandler
        {
            get { return this.myNetworkDatabaseHandler; } 
            set { this.myNetworkDatabaseHandler = value; }
        }

        public NetworkInterfaceSelectorToolstrip MyNetworkInterfaceSelectorToolstrip
        {
            get { return this.myNetworkInterfaceSelectorToolstrip; }
            set { this.myNetworkInterfaceSelectorToolstrip = value; }
        }

        /// <summary>
        /// Represents the refresh rate in milleseconds
        /// </summary>
        public int MyNetworkScanRate
        {
            // Without a handler or scanner the getter reports 5000 ms and the setter does nothing.
            // Initialize itself sets the scanner to 3000.
            get { return this.MyNetworkDatabaseHandler != null && this.MyNetworkDatabaseHandler.MyNetworkScanner != null ? this.MyNetworkDatabaseHandler.MyNetworkScanner.Timeout : 5000; }
            set { if (this.MyNetworkDatabaseHandler != null && this.MyNetworkDatabaseHandler.MyNetworkScanner != null) this.MyNetworkDatabaseHandler.MyNetworkScanner.Timeout = value; }
        }
        
        public int MyStaleApTimerInterval
        {
            get
            {
                return this.myStaleApTimerInterval;
            }
            set
            {
                // Any negative value stops the timer but is still stored. Zero or more becomes the
                // interval and switches the timer back on.
                if (value < 0)//if value is negative, diable timer
                {
                    this.myRefreshTimer.Enabled = false;
                }
                else
                {
                    this.myRefreshTimer.Interval = value;
                    if (!this.myRefreshTimer.Enabled)//if disabled, enable
                    {
                        {
                            this.myRefreshTimer.Enabled = true;
                        }
                    }
                }

                this.myStaleApTimerInterval = value;
            }    
        }

        public WlanClient MyWlanClient
        {
            get { return this.myWlanClient; }
            private set { this.myWlanClient = value; }
        }
        #endregion
        
        /// <summary>
        /// The timer is always disposed. The handler is stopped and disposed, and the DataWindow
        /// subscriptions are removed, only when Initialize completed, because those exist only
        /// then.
        /// </summary>
        public void Dispose()
        {
            if (this.myRefreshTimer != null)
            {
                this.myRefreshTimer.Dispose();
            }

            if (this.IsInitialized)
            {
                this.MyNetworkDatabaseHandler.Stop();
                RalnoVan.Controller.DataWindow.Instance.TimeSpanAlteredEvent -= this.HandleTimeSpanChangedEvent;
                RalnoVan.Controller.DataWindow.Instance.NetworkDataAlteredEvent -= this.HandleDataAlteredEvent;
                this.MyNetworkDatabaseHandler.Dispose();
            }
        }

        /// <summary>
        /// Tests and Returns the list of available adpaters. May throw an exception if there is an error with the Local Area Wireless Service
        /// </summary>
        /// <returns>List of the wireless network adapters available</returns>
        public WlanClient.WlanInterface[] FetchInterfaces()
        {
            // Gives an empty array, not null, both before Initialize has made a client and when
            // the WLAN service call fails with a Win32Exception.
            if (this.MyWlanClient != null)
            {
                try
                {
                    return this.MyWlanClient.Interfaces;
                }
                catch (Win32Exception ex)
                {
                    NetworkManager.Log.Warn(ex.ToString());
                    return new WlanClient.WlanInterface[] { };
                }
            }

            return new WlanClient.WlanInterface[] { };
        }

        /// <summary>
        /// removes all access points from datatable
        /// </summary>
        public void Flush()
        {
            // MyNetworkInterfaceSelectorToolstrip must be set before this is called. Off the UI
            // thread, the clear is queued with BeginInvoke, so the table may still hold entries
            // when Flush returns.
            if (this.MyNetworkInterfaceSelectorToolstrip.InvokeRequired)
            {
                this.MyNetworkInterfaceSelectorToolstrip.BeginInvoke(new NetworkManager.RefreshDelegate(this.Flush));
            }
            else
            {
                this.myTableToOperateOn.Clear();
            }
        }

        /// <summary>
        /// Initialize the Network Algorithm
        /// </summary>
        public void Initialize()
        {
            try
            {
                // Creating the client is what reaches the wireless service. On either failure
                // below, the method returns before the handler is built or any events are wired,
                // and IsInitialized stays false.
                this.MyWlanClient = new WlanClient();
            }
            catch (Win32Exception ex)
            {
                NetworkManager.Log.Warn(ex.ToString());
                DialogResult result = MessageBox.Show(Strings.NetworkManager_NetworkManager_Exception_raised_ + ex.Message + Strings.NetworkManager_Check_that_the____Local_Area_Wireless____is_running_, Strings.RalnoVan_Software_Library_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.IsInitialized = false;
                return;
            }
            catch (DllNotFoundException ex)
            {
                NetworkManager.Log.Warn(ex.ToString());
                {
                    if (!this.billedOnDllNotFoundException)
                    {
                        this.billedOnDllNotFoundException = true;
                        DialogResult result = MessageBox.Show(Strings.NetworkManager_Initialize_Missing_NDIS_Library, Strings.RalnoVan_Software_Library_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                this.IsInitialized = false;
                return;
            }

            // The handler gets the logging flag cached in isEmpty, so a MyLogNetworkData value set
            // before Initialize is kept.
            this.MyNetworkDatabaseHandler = new NetworkDatabaseHandler(this.MyNetworkFactory, this.LogDatabase) { MyLogNetworkData = this.isEmpty };
            
            this.MyNetworkDatabaseHandler.MyNetworkScanner.Timeout = 3000;

            // Dispose removes these two subscriptions only when IsInitialized is true, so they are
            // made just before that flag is set.
            DataWindow.Instance.TimeSpanAlteredEvent += this.HandleTimeSpanChangedEvent;
            DataWindow.Instance.NetworkDataAlteredEvent += this.HandleDataAlteredEvent;

            this.IsInitialized = true;
        }

        /// <summary>
        /// Saves network logs
        /// </summary>
        /// <param name="dataList">List of network data</param>
        public void LogNetworkData(IEnumerable<INetworkData> dataList)
        {
            bool invoked = false;
            if (MyNetworkInterfaceSelectorToolstrip != null)
            {
                // If the toolstrip exists but has no window handle yet, the batch is dropped,
                // since BeginInvoke cannot be used without a handle.
                if (!MyNetworkInterfaceSelectorToolstrip.IsHandleCreated) return;
                invoked = MyNetworkInterfaceSelectorToolstrip.InvokeRequired;
            }

            if (invoked)
            {
                // Re-enters this method on the UI thread with the same batch. The caller does not
                // wait, so the events below fire later on that thread.
                this.MyNetworkInterfaceSelectorToolstrip.BeginInvoke(new NetworkManager.UpdateDataDelegate(this.LogNetworkData), new object[] { dataList }); 
            }
            else
            {
                lock (this.mylock)
                {
                    // Removes the entries the refresh timer marked stale. The index is stepped
                    // back after each RemoveAt so that the entry moved into the gap is checked
                    // too.
                    for (int x = 0; x < MyDataModel.Count; x++)
                        if (MyDataModel[x].Stale) { MyDataModel.RemoveAt(x); x--; }
                }
                    
                // after the above for loop then...
                var addedaps = new List<AccessPoint>();
                lock (this.mylock)
                {
                    if (this.resetDataFlag)
                    {
                        MyDataModel.Clear();
                        this.resetDataFlag = false;
                    }

                    foreach (INetworkData networkData in dataList)
                    {
                        AccessPoint ap = new AccessPoint(networkData);
                        // Matching depends on AccessPoint's equality. A known access point only
                        // gets its Data replaced, is not added to addedaps, and keeps its alias,
                        // vendor and colour.
                        int index = MyDataModel.IndexOf(ap);
                        if (index >= 0)// -1 means it is not in the list
                        {
                            MyDataModel[index].Data = networkData;
                            continue;
                        }

                        var vendors = this.MyAdapterVendors;
                        if (vendors != null)
                            ap.Vendor = vendors.GetVendor(ap.MacAddress);
                        // The alias is worked out against the current table before the new entry
                        // is added to it.
                        ap.Alias = NetworkUtilities.CreateAlias(ap, MyDataModel);
                        MyDataModel.Add(ap);
                     
                        // A new colour is picked only the first time an access point is ever seen.
                        // A returning one takes the colour stored on its earlier SeenAPs entry.
                        if (!SeenAPs.Contains(ap))
                        {
                            SeenAPs.Add(ap);
                            RalnoVan.Growler.Instance.SendNotification(ap.Ssid + ") Channel: " + ap.Channel + ", RSSI: " + ap.Rssi + ", Privacy:" + ap.Privacy, RalnoVan.Growler.NotificationTypes.Network);

                            // When every palette colour is taken, the used set is emptied, so
                            // colours start being reused rather than the search running forever.
                            if (NetworkUtilities.UsedColors.Count >= NetworkUtilities.ApColors.Length) NetworkUtilities.UsedColors.Clear();
                            int iter = MyDataModel.Count;
                            // The search starts at the table size. For example, with 8 colours and
                            // 3 entries it tries index 3, then 4, 5 and so on, wrapping with
                            // modulo. It stops after eight more steps, keeping the last colour
                            // tried even if that one is in use.
                            Color colorToUse = NetworkUtilities.ApColors[iter % NetworkUtilities.ApColors.Length];
                            while (NetworkUtilities.UsedColors.Contains(colorToUse))
                            {
                                colorToUse = NetworkUtilities.ApColors[++iter % NetworkUtilities.ApColors.Length];
                                if (iter - MyDataModel.Count >= NetworkUtilities.ApColors.Length) break;
                            }
                            ap.MyColor = colorToUse;
                            NetworkUtilities.UsedColors.Add(colorToUse);
                        }
                        else
                        {
                            ap.MyColor = SeenAPs[SeenAPs.IndexOf(ap)].MyColor;
                        }

                        addedaps.Add(ap);

                    } //END FOREACH LOOP LIST(NETWORKDATA) DATALIST
                    // The table is sorted again after merging so that new rows appear in order
                    // before the events are raised.
                    MyDataModel.Sort();
                }
                // The added event carries only access points that were not in the table before
                // this batch. The updated event always fires, even for an empty batch.
                if (addedaps.Count > 0)
                    this.OnAccessPointAddedEvent(new AccessPointAddedEventArgs(addedaps)); 
                this.OnNetworkDataUpdatedEvent();
            }
        }//END LOGNETWORKDATA


        /// <summary>
        /// Returns false if no interface found with Text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool SetSelectedInterface(string text)
        {
            // The first interface whose description exactly matches the text is chosen. Initialize
            // must have succeeded, because this uses both the client and the handler.
            var wlanInterface = this.MyWlanClient.Interfaces.FirstOrDefault(t => t.InterfaceDescription.Equals(text));

            if (wlanInterface != null)
            {
                this.MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface = wlanInterface;
                return true;
            }
            return false;
        }

        /// <summary>
        /// starts the network and database scanners
        /// </summary>
        public void StartScan()
        {
            // The table is cleared first so that results from the previous session do not mix with
            // the new scan.
            this.Flush();

            // The handler starts only after an interface has been chosen through
            // SetSelectedInterface. The stale timer starts either way.
            if (this.MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface != null)
            {
                bool didStartPlayback = DataWindow.Instance.PlayNetworkDeviceData();
                this.MyNetworkDatabaseHandler.Start();
            }

            this.myRefreshTimer.Start();
        }

        /// <summary>
        /// Stops the network and database scanners
        /// </summary>
        public void StopScan()
        {
            // Both parts are null-checked, so this can be called before Initialize or after a
            // failed Initialize.
            if (this.myRefreshTimer != null)
            {
                this.myRefreshTimer.Stop();
            }

            if (this.MyNetworkDatabaseHandler != null)
            {
                this.MyNetworkDatabaseHandler.Stop();
            }
        }

        //Used as a general refresh timer to remove stale access points
        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A System.Timers.Timer without a synchronising object raises Elapsed on a pool
            // thread, so the table is locked. An entry flagged as recently updated has the flag
            // cleared; an entry whose flag is already clear is marked stale. LogNetworkData
            // removes stale entries when the next batch arrives.
            lock (this.mylock)
            {
                for (int i = 0; i < this.MyDataModel.Count; ++i)
                {
                    //if there is data in the new data set, then keep it real, unstale it
                    if(this.MyDataModel[i].RecentlyUpdated)
                    {
                        this.MyDataModel[i].RecentlyUpdated = false;
                    }
                    else//mark stale and tally for invalidation
                    {
                        this.MyDataModel[i].Stale = true;
                    }                     
                }
            }
        }

        private void HandleDataAlteredEvent(object sender, DataWindowDataEventArgs<INetworkData> e)
        {
            // The added data is copied into a list so it can be counted and passed to another
            // thread.
            var dataList = new List<INetworkData>(e.AddedData);
            
            if (dataList.Count < MINIMUM_NOTIFIED_PACKETS)
            {
                this.LogNetworkData(dataList);
                return;
            }

            // Larger batches go to a separate thread so the event source is not held up.
            // LogNetworkData still hands the merge over to the UI thread when a toolstrip is
            // present.
            var trd = new System.Threading.Thread(this.UpdateNetworkView);
            trd.Start(dataList);
        }

        private void HandleTimeSpanChangedEvent(object sender, TimeSpanAlteredEventArgs e)
        {
            // When the time span changes, the whole network collection for the new span is
            // reloaded into a cleared table, not merged with the current rows.
            var dataList = RalnoVan.Controller.DataWindow.Instance.GetNetworkCollection().ToList();
            this.Flush();

            if (dataList.Count < MINIMUM_NOTIFIED_PACKETS)
            {
                this.LogNetworkData(dataList);
                return;
            }
            
            var trd = new System.Threading.Thread(this.UpdateNetworkView);
            trd.Start(dataList);
        }

        private void UpdateNetworkView(object data)
        {
            // The as-cast matches what the two handlers pass to Thread.Start: a List of
            // INetworkData.
            this.LogNetworkData(data as IEnumerable<INetworkData>); 
        }
    }
}
