/*
 * Keeps a sorted, bindable list of nearby WiFi access points up to date from batches of network
 * data raised by the data player's data window, and tells listeners when access points appear or
 * the list changes. Initialize opens the WLAN client, creates the database handler and subscribes
 * to the data window; StartScan and StopScan then drive the handler and the stale-check timer, and
 * Dispose undoes the subscriptions. Every batch goes through LogNetworkData, which moves to the
 * toolstrip's UI thread when needed, drops stale entries, merges the batch, assigns colors and
 * raises events. MyDataModel is the lock shared by the timer thread, worker threads and the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using ManagedWifi;
using RalnoVan.Controller;
using RalnoVan.View;
using RalnoVan.Model.Network;
using RalnoVan.Model.Wifi;

namespace RalnoVan.Model.WiFi
{
    using Resources = RalnoVan.View.Resources;

    public sealed class NetworkManager
    {
        #region Fields

        /// <summary>
        /// Counts constructions made through Instance; a second one throws, so if the first
        /// construction fails, later accesses raise the singleton exception instead of retrying.
        /// </summary>
        private static int _instanceCount;
        private static NetworkManager _instance;
        private delegate void LogNetworkDataDelegate(IEnumerable<NetworkData> dataList);
        private delegate void FlushDelegate();

        /// <summary>
        /// Set once the missing-DLL message has been shown, so repeated Initialize calls do not
        /// show it again.
        /// </summary>
        private bool _errorShown;
        /// <summary>
        /// Fires on a thread-pool thread and ages the entries in MyDataModel; see
        /// CheckStaleTimer_Elapsed.
        /// </summary>
        private System.Timers.Timer _staleCheckTimer;
        /// <summary>
        /// Every access point ever added, kept across stale removals and flushes, so an AP that
        /// comes back can get the color it had before.
        /// </summary>
        public List<AccessPoint> SeenAPs;
        private int _myStaleApTimerInterval;
        private AdapterVendors _myVendors;
        /// <summary>
        /// Checked and cleared inside the merge lock in LogNetworkData; when true the model is
        /// emptied before the next batch is merged.
        /// </summary>
        private bool _flushPending;
        /// <summary>
        /// Local copy of the logging flag used before MyNetworkDatabaseHandler exists; Initialize
        /// passes it to the new handler.
        /// </summary>
        private bool _logNetworkData = true;

        #endregion

        #region Properties
        
        public static NetworkManager Instance
        {
            get
            {
                // The lock makes the null check and the construction one step, so concurrent first
                // accesses from different threads get a single instance.
                lock (typeof(NetworkManager))
                {
                    if (_instance == null)
                    {
                        _instanceCount++;

                        if (_instanceCount > 1)
                        {
                            throw new Exception(Resources.ExceptionNetworkManagerSingleton);
                        }

                        _instance = new NetworkManager();
                    }

                    return _instance;
                }
            }
        }

        public WlanClient MyWlanClient { get; private set; }

        public NetworkDatabaseHandler MyNetworkDatabaseHandler { get; set; }

        public int MyStaleApTimerInterval
        {
            get
            {
                return _myStaleApTimerInterval;
            }

            set
            {
                if (value >= 0)
                {
                    _staleCheckTimer.Interval = value;
                    
                    if (_staleCheckTimer.Enabled == false)
                    {
                        _staleCheckTimer.Enabled = true;
                    }
                }
                else
                {
                    // A negative interval turns the stale check off
                    _staleCheckTimer.Enabled = false;
                }

                _myStaleApTimerInterval = value;
            }
        }

        public AdapterVendors MyAdapterVendors
        {
            get
            {
                // Created on first use. If creation throws, a warning box is shown and null is
                // returned; the field stays null, so the next access tries again and may show the
                // warning again. Callers must handle null, as LogNetworkData does.
                if (_myVendors == null)
                {
                    try
                    {
                        _myVendors = NetworkUtilities.CreateVendorLookup();
                    }
                    catch (Exception exception)
                    {
                        var result = MessageBox.Show(exception.Message, Resources.ExceptionTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                return _myVendors;
            }
        }

        public SortableBindingList<AccessPoint> MyDataModel { get; set; }

        public NetworkInterfaceSelectorToolstrip MyNetworkInterfaceSelectorToolstrip { get; set; }

        public bool IsInitialized { get; private set; }

        public bool MyLogNetworkData
        {
            get
            {
                if (MyNetworkDatabaseHandler != null)
                {
                    // Once the handler exists its flag wins, and the getter copies it into the
                    // field so a later Initialize hands the current value to the new handler.
                    return _logNetworkData = MyNetworkDatabaseHandler.MyLogNetworkData;
                }
                else
                {
                    return _logNetworkData;
                }
            }

            set
            {
                _logNetworkData = value;
                if (MyNetworkDatabaseHandler != null)
                {
                    MyNetworkDatabaseHandler.MyLogNetworkData = _logNetworkData;
                }
            }
        }

        public int MyNetworkScanRate
        {
            get
            {
                // Without a handler or scanner the getter reports 5000 and the setter does
                // nothing, so a rate set before Initialize is not kept; Initialize itself sets the
                // scanner timeout to 3000.
                if ((MyNetworkDatabaseHandler != null) && (MyNetworkDatabaseHandler.MyNetworkScanner != null))
                {
                    return MyNetworkDatabaseHandler.MyNetworkScanner.Timeout;
                }
                else
                {
                    return 5000;
                }
            }

            set
            {
                if ((MyNetworkDatabaseHandler != null) && (MyNetworkDatabaseHandler.MyNetworkScanner != null))
                {
                    MyNetworkDatabaseHandler.MyNetworkScanner.Timeout = value;
                }
            }
        }

        #endregion

        #region Constructor(s)

        private NetworkManager()
        {
            MyDataModel = new SortableBindingList<AccessPoint>();
            SeenAPs = new List<AccessPoint>();
            IsInitialized = false;

            // Create check for stale APs:
            _staleCheckTimer = new System.Timers.Timer();
            _staleCheckTimer.AutoReset = true;
            _staleCheckTimer.Enabled = true;
            _staleCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(CheckStaleTimer_Elapsed);
            // Goes through the property, which sets Interval and keeps the timer enabled. With two
            // minutes, an AP last updated just after a tick has its flag cleared at the next tick
            // and is marked stale at the one after, so it is marked two to four minutes after its
            // last update, then removed by the next LogNetworkData call.
            MyStaleApTimerInterval = 120000;
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Monitors how long it's been since an access point was last 
        /// updated and if it hasn't been updated in a while (as defined 
        /// by _staleCheckTimer and MyStaleApTimerInterval), marks the AP
        /// as stale so it is removed from the data on the next update.
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void CheckStaleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread, so it takes the same lock LogNetworkData holds while
            // removing and merging.
            lock (MyDataModel)
            {
                // Two-step aging: a tick clears RecentlyUpdated on entries that had it, and an
                // entry still without it at a later tick is marked Stale; marking alone removes
                // nothing.
                for (int index = 0; index < MyDataModel.Count; ++index)
                {
                    // If AP was updated, set flag to mark that AP was updated
                    if (MyDataModel[index].RecentlyUpdated == true)
                    {
                        MyDataModel[index].RecentlyUpdated = false;
                    }

                    // Otherwise set flag that AP is stale - to be removed on next scan
                    else
                    {
                        MyDataModel[index].Stale = true;
                    }
                }            
            }
        }

        /// <summary>
        /// Callback for when the time span is altered in the data window.
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void DataWindow_TimeSpanAlteredEvent(object sender, TimeSpanAlteredEventArgs e)
        {
            // In auto mode nothing is replayed here; otherwise the whole current window contents
            // are merged as if newly received.
            if (!DataPlayer.Instance.MyDataWindow.AutoMode)
            {
                List<NetworkData> dataList =
                    new List<NetworkData>(DataPlayer.Instance.MyDataWindow.MyDataWindowNetworkCollection);

                // Batches under 20 entries are merged on the raising thread; larger ones go to a
                // new thread, which LogNetworkData then moves onto the toolstrip's UI thread when
                // a toolstrip is set.
                if (dataList.Count < 20)
                {
                    LogNetworkData(dataList);
                }
                else
                {
                    Thread thread = new Thread(LogNetworkData);
                    thread.Start(dataList);
                }
            }
        }

        /// <summary>
        /// Updates the access point list with the network data added to the data window.
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Holds the added network data</param>
        private void DataWindow_NetworkDataAlteredEvent(object sender, DataWindowDataEventArgs<NetworkData> e)
        {
            // Copied so the batch, which may be handed to another thread, is a snapshot of
            // e.AddedData.
            List<NetworkData> dataList = new List<NetworkData>(e.AddedData);

            if (dataList.Count < 20)
            {
                LogNetworkData(dataList);
            }
            else
            {
                Thread thread = new Thread(LogNetworkData);
                thread.Start(dataList);
            }
        }

        /// <summary>
        /// Calls LogNetworkData() (below) as a thread.
        /// </summary>
        private void LogNetworkData(object dataList)
        {
            // Thread.Start passes its argument as object, so this overload casts it back; a value
            // of another type arrives as null.
            LogNetworkData(dataList as IEnumerable<NetworkData>);
        }

        public void LogNetworkData(IEnumerable<NetworkData> dataList)
        {
            var invokeRequired = false;

            // Check for nulls
            if (MyNetworkInterfaceSelectorToolstrip != null)
            {
                // Before the toolstrip has a window handle, BeginInvoke cannot be used, so the
                // batch is dropped instead of merged on the wrong thread.
                if (!MyNetworkInterfaceSelectorToolstrip.IsHandleCreated)
                {
                    return;
                }
                invokeRequired = MyNetworkInterfaceSelectorToolstrip.InvokeRequired;
            }

            // If an invoke is required, do the
            // invoke instead of executing this method
            if (invokeRequired)
            {
                // BeginInvoke queues the same call on the toolstrip's UI thread and returns at
                // once, so the caller does not wait and the merge and events run on the UI thread;
                // with no toolstrip set, the method runs on the calling thread.
                MyNetworkInterfaceSelectorToolstrip.BeginInvoke(new LogNetworkDataDelegate(LogNetworkData),
                    new object[] { dataList });
                return;
            }

            // Remove ALL stale APs
            lock (MyDataModel)
            {
                // Stepping index back after RemoveAt keeps the loop from skipping the entry that
                // shifted into the removed slot.
                for (int index = 0; index < MyDataModel.Count; ++index)
                {
                    if (MyDataModel[index].Stale)
                    {
                        MyDataModel.RemoveAt(index);
                        --index;
                    }
                }
            }

            // Check for new APs
            List<AccessPoint> apList = new List<AccessPoint>();
            
            lock (MyDataModel)
            {

                if (_flushPending)
                {
                    MyDataModel.Clear();
                    _flushPending = false;
                }

                foreach (NetworkData data in dataList)
                {
                    AccessPoint ap = new AccessPoint(data);
                    // IndexOf finds a match by the equality AccessPoint defines, so a reading
                    // either replaces the data of a matching entry or becomes a new entry; only
                    // new entries get a vendor, alias and color and are reported in apList.
                    int index = MyDataModel.IndexOf(ap);

                    // If data exists, just update the data
                    if (index >= 0)
                    {
                        MyDataModel[index].Data = data;
                    }
                    // Otherwise, there should be a new data point
                    else
                    {
                        // We need a AP representation of the network data
                        // before we can see if it exists.
                        AdapterVendors vendors = MyAdapterVendors;
                        if (vendors != null)
                        {
                            ap.Vendor = vendors.GetVendor(ap.MacAddress);
                        }
                        // The alias is made against the model before this AP is added to it.
                        ap.Alias = NetworkUtilities.CreateAlias(ap, MyDataModel);
                        MyDataModel.Add(ap);

                        // Contains uses the same equality, so the notification and a fresh color
                        // happen only the first time an AP is ever seen; an AP that went stale and
                        // returned reuses its old color.
                        if (!SeenAPs.Contains(ap))
                        {
                            SeenAPs.Add(ap);
                            Growler.Instance.SendNotification(ap.Ssid + " Channel " + ap.Channel + " Rssi " + ap.Rssi + " Privacy " + ap.Privacy, Growler.NotificationTypes.Network);

                            // Start over once every color is in use
                            if (NetworkUtilities.UsedColors.Count >= NetworkUtilities.ApColors.Length)
                            {
                                NetworkUtilities.UsedColors.Clear();
                            }

                            // Pick the next color that isn't in use yet
                            int colorIndex = MyDataModel.Count;
                            // The start slot is the model count after the add. With 8 colors and 3
                            // entries, the search starts at ApColors[3] and, while that is taken,
                            // tries 4, 5 and so on, wrapping by the modulo.
                            Color color = NetworkUtilities.ApColors[colorIndex % NetworkUtilities.ApColors.Length];

                            while (NetworkUtilities.UsedColors.Contains(color))
                            {
                                colorIndex++;
                                color = NetworkUtilities.ApColors[colorIndex % NetworkUtilities.ApColors.Length];

                                // Stops after one full cycle: if all 8 are taken, colorIndex
                                // reaches 11 and ApColors[11 % 8] is ApColors[3] again, which is
                                // then kept.
                                if (colorIndex - MyDataModel.Count >= NetworkUtilities.ApColors.Length)
                                {
                                    break;
                                }
                            }

                            ap.MyColor = color;
                            // UsedColors and ApColors are static in NetworkUtilities, so color use
                            // is tracked for all APs together.
                            NetworkUtilities.UsedColors.Add(color);
                        }
                        else
                        {
                            // Takes the color from the earlier instance in SeenAPs, since the
                            // newly built ap carries none.
                            ap.MyColor = SeenAPs[SeenAPs.IndexOf(ap)].MyColor;
                        }

                        apList.Add(ap);
                    }
                }

                // Resort the list
                MyDataModel.Sort();
           }         
            
            // Events are raised after the merge lock is released; AccessPointAddedEvent carries
            // only the APs added by this call, while NetworkDataUpdatedEvent follows every call
            // even when nothing changed.
            if (apList.Count > 0)
            {
                InvokeAccessPointAddedEvent(new AccessPointAddedEventArgs(apList));
            }
            
            // Regardless of new APs, alert the world that the list changed
            InvokeNetworkDataUpdatedEvent(); 
        }
       

        public event EventHandler<AccessPointAddedEventArgs> AccessPointAddedEvent;

        private void InvokeAccessPointAddedEvent(AccessPointAddedEventArgs e)
        {
            if (AccessPointAddedEvent != null)
            {
                AccessPointAddedEvent(this, e);
            }
        }

        public event EventHandler NetworkDataUpdatedEvent;

        private void InvokeNetworkDataUpdatedEvent()
        {
            if (NetworkDataUpdatedEvent != null)
            {
                // Handlers run while the lock is held, so they see a sorted list that the timer
                // and other threads cannot change under them; a handler should not wait on a
                // thread that needs this lock.
                lock (MyDataModel)
                {
                    MyDataModel.Sort();
                    NetworkDataUpdatedEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Flushes out existing network data list.  Call prior to connect
        /// to a database to review network data.
        /// </summary>
        public void Flush()
        {
            // Moves to the UI thread like LogNetworkData; expects
            // MyNetworkInterfaceSelectorToolstrip to be set.
            if(MyNetworkInterfaceSelectorToolstrip.InvokeRequired)
            {
                MyNetworkInterfaceSelectorToolstrip.BeginInvoke(new FlushDelegate(Flush));
                return;
            }

            // Only the current model is cleared; SeenAPs and UsedColors keep their contents, so
            // returning APs keep their colors.
            MyDataModel.Clear();
        }
 
        #endregion

        #region Methods

        public void Initialize() 
        {
            try
            {
                // If either failure below occurs, the method returns with IsInitialized false and
                // nothing subscribed, so Dispose skips the handler teardown.
                MyWlanClient = new WlanClient();
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                var result = MessageBox.Show(Resources.ExceptionWlanClient1 + exception.Message + Resources.ExceptionWlanClient2,
                    Resources.ExceptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                IsInitialized = false;
                return;
            }
            catch (DllNotFoundException)
            {
                // The missing-DLL message appears once per instance, while a Win32 failure shows
                // its message on every call.
                if (!_errorShown)
                {
                    _errorShown = true;
                    var result = MessageBox.Show(Resources.ExceptionDllNotFound, 
                        Resources.ExceptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                IsInitialized = false;
                return;
            }

            // Set startup parameters
            MyNetworkDatabaseHandler = new NetworkDatabaseHandler() { MyLogNetworkData = _logNetworkData };
            // Initial scan timeout; MyNetworkScanRate reads and changes this same value
            // afterwards.
            MyNetworkDatabaseHandler.MyNetworkScanner.Timeout = 3000;

            // Set a callback for when the data window changes time spans to know when
            // To load in data from the database
            DataPlayer.Instance.MyDataWindow.TimeSpanAlteredEvent += 
                new EventHandler<TimeSpanAlteredEventArgs>(DataWindow_TimeSpanAlteredEvent);
            DataPlayer.Instance.MyDataWindow.NetworkDataAlteredEvent += 
                new EventHandler<DataWindowDataEventArgs<NetworkData>>(DataWindow_NetworkDataAlteredEvent);

            IsInitialized = true;
        }

        /// <summary>
        /// Disposes the WiFi controller and any internal controllers it owns.
        /// </summary>
        public void Dispose()
        {
            if (_staleCheckTimer != null)
            {
                _staleCheckTimer.Dispose();
            }

            // Guarded because the handler and the subscriptions exist only after a successful
            // Initialize.
            if (IsInitialized)
            {
                MyNetworkDatabaseHandler.Stop();

                // Remove callback that loads in data from database
                DataPlayer.Instance.MyDataWindow.TimeSpanAlteredEvent -= 
                    new EventHandler<TimeSpanAlteredEventArgs>(DataWindow_TimeSpanAlteredEvent);
                // Removing with new delegate instances works because delegates wrapping the same
                // method on the same object compare equal.
                DataPlayer.Instance.MyDataWindow.NetworkDataAlteredEvent -=
                    new EventHandler<DataWindowDataEventArgs<NetworkData>>(DataWindow_NetworkDataAlteredEvent);
                MyNetworkDatabaseHandler.Dispose();
            }
        }

        public WlanInterface[] FetchInterfaces()
        {
            if (MyWlanClient != null)
            {
                // An empty array instead of null when Initialize did not open the client, so
                // callers can enumerate without checking.
                return MyWlanClient.Interfaces;
            }

            return new WlanInterface[0];
        }

        public bool SetSelectedInterface(string text)
        {
            // Matches by exact, case-sensitive description text; expects Initialize to have
            // succeeded, as MyWlanClient and the handler are used directly.
            WlanInterface wlanInterface = MyWlanClient.Interfaces.
                FirstOrDefault(t => t.InterfaceDescription.Equals(text));

            if (wlanInterface != null)
            {
                MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface = wlanInterface;
                return true;
            }

            return false;
        }

        public void StartScan()
        {
            // Flushing first keeps entries from an earlier session or a database review from
            // mixing with live data.
            Flush();

            if (MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface != null)
            {
                RalnoVan.Controller.DataPlayer.Instance.MyDataWindow.PlayNetworkDeviceData();
                MyNetworkDatabaseHandler.Start();
            }

            // The stale timer is restarted even when no interface is selected and scanning does
            // not start.
            _staleCheckTimer.Start();
        }

        public void StopScan()
        {
            // Both checks let StopScan run before Initialize or after a failed one.
            if (_staleCheckTimer != null)
            {
                _staleCheckTimer.Stop();
            }

            if (MyNetworkDatabaseHandler != null)
            {
                MyNetworkDatabaseHandler.Stop();
            }
        }

        #endregion                     
    }
}
