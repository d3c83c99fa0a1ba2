/*
 * Runs a background thread that reads wireless network data from an INetworkDataFactory at a fixed
 * interval. In each cycle it publishes what it read through NewNetworkDataEvent and then asks the
 * factory to Scan again, so the next read sees fresh results. Start subscribes to the factory's
 * DataAvailableEvent and launches the thread. Stop sets a manual-reset stop event, waits up to one
 * second for the thread to finish, and aborts it if it does not. One lock makes the factory's read
 * and scan calls take turns.
 */
namespace RalnoVan.Model.Network {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using log4net;
    using log4net.Config;
    using ManagedWifi;
    using RalnoVan.Diagnostics;
    using RalnoVan.WiSpy;

    public sealed class NetworkScanner: IDisposable
    {
        private static ILog log;

        /// <summary>
        /// Created signalled. HandleNewDataEvent sets it whenever the factory reports that data is
        /// available.
        /// </summary>
        private readonly AutoResetEvent networkDataAutoResetEvent = new AutoResetEvent(true);
        private WlanInterface wlanInterface;
        private readonly object myLock = new object();
        private EventHandler<IncomingDataEventArgs<INetworkData>> newNetworkDataEvent;
        private INetworkDataFactory networkDataFactory;
        private Thread scanThread;
        private int scanRate;
        /// <summary>
        /// A manual-reset event stays signalled until Reset, so the scan thread sees the stop
        /// request however late it reaches its wait.
        /// </summary>
        private readonly ManualResetEvent stopAutoResetEvent = new ManualResetEvent(false);
        private bool isScanning = false;
        /// <summary>
        /// Holds only the stop event, at index 0. WaitAny in the scan loop watches just these
        /// handles.
        /// </summary>
        private WaitHandle[] waitHandles;

        public NetworkScanner(INetworkDataFactory networkFactory)
        {
            this.networkDataFactory = networkFactory;

            // wire up needed events
            this.NetworkDataFactory.DataAvailableEvent += this.HandleNewDataEvent;

            // set up wait handles
            this.waitHandles = new WaitHandle[] { this.stopAutoResetEvent };
        }

        #region Event Connection Management
        public event EventHandler<IncomingDataEventArgs<INetworkData>> NewNetworkDataEvent
        {
            add
            {
                EventConnectionRegistry.Instance.Connect();
                this.newNetworkDataEvent += value;
            }

            remove
            {
                EventConnectionRegistry.Instance.Disconnect();
                this.newNetworkDataEvent -= value;
            }
        }
        #endregion

        #region Event For Internal Handling
        //For internal use only
        private void OnNewNetworkDataEvent(IncomingDataEventArgs<INetworkData> e)
        {
            EventHandler<IncomingDataEventArgs<INetworkData>> tmpEvent = this.newNetworkDataEvent;
            if (tmpEvent != null)
                tmpEvent.Invoke(this, e);
        }
        #endregion

        #region Properties
        public bool IsScanning
        {
            get { return this.isScanning; }
            set { this.isScanning = value; }
        }

        private static ILog Log
        {
            get
            {
                if (log == null)
                {
                    //load log
                    XmlConfigurator.Configure();
                    log = LogManager.GetLogger(Strings.NetworkScanner_NetworkScanner_);
                }

                return log;
            }
        }

        private INetworkDataFactory NetworkDataFactory
        {
            get { return this.networkDataFactory; }
            set { this.networkDataFactory = value; }
        }

        /// <summary>
        /// This event is used to trigger a quick network sample
        /// </summary>
        private AutoResetEvent NetworkDataAutoResetEvent
        {
            get { return this.networkDataAutoResetEvent; }
        }

        private Thread ScanThread
        {
            get { return this.scanThread; }
            set { this.scanThread = value; }
        }

        /// <summary>
        /// Scan interval in milliseconds
        /// </summary>
        internal int Timeout
        {
            get { return this.scanRate; }
            // The wait timeout of the scan loop. It is 0 until set, and NetworkManager sets it to
            // 3000 after creating the handler.
            set { this.scanRate = value; }
        }

        /// <summary>
        /// This event is used to stop the network thread
        /// </summary>
        private ManualResetEvent StopAutoResetEvent
        {
            get { return this.stopAutoResetEvent; }
        }

        private WaitHandle[] WaitHandles
        {
            get { return this.waitHandles; }
            set { this.waitHandles = value; }
        }

        public WlanInterface MyWlanInterface
        {
            get { return wlanInterface; }
            set
            {
                wlanInterface = value;

                // The factory gets the same interface, because GetNetworkData reads through the
                // factory, not through this field.
                if (this.NetworkDataFactory != null)
                    this.NetworkDataFactory.MyWlanInterface = wlanInterface;
            }
        }
        #endregion

        public void Dispose()
        {
            // The scan thread is stopped before the factory handler is removed, so no data event
            // reaches a scanner that is shutting down.
            if (this.IsScanning) this.Stop();
            if (this.NetworkDataFactory != null)
                this.NetworkDataFactory.DataAvailableEvent -= this.HandleNewDataEvent;
        }
        
        public void Start()
        {
            if (this.IsScanning)
            {
                NetworkScanner.Log.Warn(Strings.NetworkScanner_Start_NetworkScanner_is_already_running_);
            }
            else
            {
                if (this.NetworkDataFactory != null)
                {
                    this.NetworkDataFactory.DataAvailableEvent += this.HandleNewDataEvent;
                }
            }

            if (this.ScanThread != null) 
                NetworkScanner.Log.Warn(Strings.NetworkScanner_Start_Network_scanner_thread_still_exists_);

            // A new thread is created on every call. Stop must run first so that it can join the
            // old thread and clear ScanThread.
            this.ScanThread = new Thread(this.ScanThreadFunction);
            this.ScanThread.Start();
            

            this.IsScanning = true;
        }

        //closes thread 
        public void Stop()
        {
            if (!this.IsScanning)
                return;

            if (this.NetworkDataFactory != null)
            {
                this.NetworkDataFactory.DataAvailableEvent -= this.HandleNewDataEvent;
            }

            if (this.ScanThread != null)
            {              
                this.StopAutoResetEvent.Set();
                // The thread gets one second to notice the stop event and exit. After that it is
                // aborted.
                if (!this.ScanThread.Join(1000))
                {
                    //this thread never went away
                    NetworkScanner.Log.Info(Strings.NetworkScanner_Stop_Forcefully_terminating_thread_);
                    this.ScanThread.Abort();
                }
                //now that the thread is finished, reset it so it can be used again.
                this.StopAutoResetEvent.Reset();

                this.ScanThread = null;
            }
            
            this.IsScanning = false;
        }

        //called by the scan thread
        private IEnumerable<INetworkData> GetNetworkData()
        {
            IEnumerable<INetworkData> result = new List<INetworkData>();
            // With no interface, or no network interface behind it, an empty list is returned and
            // the factory is not called. A Win32Exception from the factory also gives an empty
            // list after a warning.
            if (this.MyWlanInterface != null && this.MyWlanInterface.NetworkInterface != null)
            {
                try
                {
                    // Shares myLock with the Scan call in the loop, so reading results and
                    // starting a new scan never overlap.
                    lock (this.myLock)
                    {
                        result = this.NetworkDataFactory.GetNetworkData();
                    }
                }
                catch (Win32Exception ex)
                {
                    NetworkScanner.Log.Warn(Strings.NetworkScanner_GetNetworkData_Error_reading_network_data_, ex);
                }
            }

            return result;
        }

        private void HandleNewDataEvent(object sender, EventArgs e)
        {
            this.NetworkDataAutoResetEvent.Set();
        }

        private void ScanThreadFunction()
        {
            // The thread is added to ThreadRegistry at entry and removed once the loop breaks, so
            // the registry knows it is running.
            ThreadRegistry.Instance.AddThread();
            while(true)
            {
                // WaitAny returns WaitTimeout when Timeout milliseconds pass with no signal.
                // Otherwise it returns the index of the signalled handle. With Timeout 3000 and no
                // stop request, a read-and-scan cycle runs about every three seconds.
                int signalIndex = WaitHandle.WaitAny(this.WaitHandles, this.Timeout);

                if(signalIndex == WaitHandle.WaitTimeout || signalIndex == 1)
                {
                    // The results are copied into a new list so that subscribers get a fixed
                    // snapshot, separate from the factory's own collection.
                    var networkData = new List<INetworkData>(this.GetNetworkData());
                    this.OnNewNetworkDataEvent(new IncomingDataEventArgs<INetworkData>(networkData));

                    lock (this.myLock)
                    {
                        // The scan is requested after the read, so the data gathered now is what
                        // the next cycle reads.
                        this.NetworkDataFactory.Scan();
                    }
                    continue;
                }

                //anything else, we should stop
                break;
            }
            ThreadRegistry.Instance.RemoveThread();
        }
    }
}
