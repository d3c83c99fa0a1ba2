/*
 * Saves scanned network data to a log database on a dedicated worker thread. The constructor opens
 * the database, runs the factory's table-creation query and creates the scanner; Start subscribes
 * to the scanner's data event and launches the worker, and Stop undoes both. The event handler
 * publishes each batch to the shared incoming collection, queues it under mLock and signals the
 * worker, which turns the queue into one insert command per wake-up. Dispose calls Stop before
 * releasing the scanner and the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy;
using System.Threading;

namespace RalnoVan.Model.Network
{
    public sealed partial class NetworkDatabaseHandler
    {
        /// <summary>
        /// These values are indexes into mNetworkWaitHandles and must stay in step with the order
        /// the constructor builds that array in.
        /// </summary>
        private const int ADDEVENT = 1;
        private const int EXITEVENT = 0;
        private bool mLogNetworkData = true;

        private static log4net.ILog mLog;

        private bool mIsRunning;
        private readonly Queue<INetworkData> mNewNetworkData;
        private readonly object mLock;
        private bool mSaveCancelled;
        private readonly ManualResetEvent mAddDataEvent;
        private readonly ManualResetEvent mExitThreadEvent;
        private DatabaseConnection mDatabaseConnection;
        private Thread mNetworkThread;
        private INetworkDataFactory mNetworkFactory;
        private NetworkScanner mNetworkScanner;
        private WaitHandle[] mNetworkWaitHandles;

        public NetworkDatabaseHandler(INetworkDataFactory networkFactory, string logDatabase)
        {
            //1.0.7.48 Adding saving to log file option instead of obtaining handle
            /*DO NOT AFFECT _IsRunning. It affects "Save Log" button.  
             * This handler is always running (it controls checkbox and live networks, so 
             * _IsRunning is false and we never save anything!    1.0.7.48
            */
            mLogNetworkData = true;
            mNewNetworkData = new Queue<INetworkData>();
            mLock = new object();
            mAddDataEvent = new ManualResetEvent(false);
            mExitThreadEvent = new ManualResetEvent(false);

            this.mNetworkFactory = networkFactory;

            mDatabaseConnection = new DatabaseConnection(logDatabase);
            int count = mDatabaseConnection.RunSqlCommand(mNetworkFactory.GetCreateTableQuery());

            mNetworkScanner = new NetworkScanner(mNetworkFactory);
            IncomingNetworkDataCollection.Instance.Clear();

            // Exit comes first so that, when both events are signaled, WaitAny returns index 0 and
            // shutdown takes priority over inserting.
            WaitHandle[] temp = { mExitThreadEvent, mAddDataEvent };
            mNetworkWaitHandles = temp;
        }

        // Public properties.
        private bool _IsRunning
        {
            get { return this.mIsRunning; }
            set { this.mIsRunning = value; }
        }

        public DatabaseConnection MyDatabaseConnection
        {
            get { return this.mDatabaseConnection; }
            set { this.mDatabaseConnection = value; }
        }
        private ManualResetEvent _AddNetworkDataEvent
        {
            get { return this.mAddDataEvent; }
        }
        private Queue<INetworkData> _NewNetworkData
        {
            get { return this.mNewNetworkData; }
           
           }

        private Thread _NetworkThread
        {
            get { return this.mNetworkThread; }
            set { this.mNetworkThread = value; }
        }

        private static log4net.ILog _Log
        {
           get
            {
               if (mLog == null)
               {
                   // On first access, log4net settings are loaded from the application
                   // configuration before the logger is fetched.
                   log4net.Config.XmlConfigurator.Configure();
                    mLog = LogManager.GetLogger("RalnoVan.Model.Network.NetworkDatabaseHandler");
                  }
               
               return mLog;
            
            } 
        
        }

        public bool MyLogNetworkData
        {
            get { return this.mLogNetworkData; }
            set { this.mLogNetworkData = value; }
        }

        private INetworkDataFactory _NetworkFactory
        {
            get { return this.mNetworkFactory; }
            set { this.mNetworkFactory = value; }
        }

        public NetworkScanner MyNetworkScanner
        {
            get { return this.mNetworkScanner; }
            set { this.mNetworkScanner = value; }
        }

        private ManualResetEvent _ThreadExitEvent
        {
            get { return this.mExitThreadEvent; }
        }

        private WaitHandle[] _ThreadWaitHandles
        {
            get { return this.mNetworkWaitHandles; }
            set { this.mNetworkWaitHandles = value; }
        }

        /// <summary>
        /// Read on the worker thread and written by Start and Stop on other threads, so every
        /// access goes through mLock.
        /// </summary>
        private bool _Cancel
        {
            get { lock (this.mLock) { return mSaveCancelled; } }
            set { lock (this.mLock) { mSaveCancelled = value; } }
        }

        public void Dispose()
        {
            // Stop runs first so the worker thread has finished before the connection it writes to
            // is disposed.
            Stop();
            MyNetworkScanner.Dispose();
            MyDatabaseConnection.Dispose();
        }

        #region Network Scanning Methods
        public void Start()
        {
            _IsRunning = true;
            _Cancel = false;

            // If the scanner fails to start, it is stopped, the handler is marked not running and
            // the exception is rethrown, so no event is subscribed and no thread starts.
            try
            {
                mNetworkScanner.Start();
            }
            catch (Exception e)
            {
                _Log.Warn(e.ToString());
                mNetworkScanner.Stop();
                _IsRunning = false;
                throw;
            }

            mNetworkScanner.NewNetworkDataEvent += mNetworkScanner_NewNetworkDataEvent; 
            // The exit event is manual-reset and stays set after an earlier Stop, so it must be
            // cleared here or the new worker would leave at once.
            _ThreadExitEvent.Reset();


            Thread networkThread = new Thread(new ThreadStart(NetworkProcessingThreadMethod));
            networkThread.IsBackground = true;
            networkThread.Priority = ThreadPriority.Highest;
            _NetworkThread = networkThread;
            this._NetworkThread.Start();
        }

        public void Stop()
        {
            if (!_IsRunning)
                return;

            // Setting the exit event wakes the worker; the cancel flag also makes a
            // ProcessNetworkData call that has not yet reached its database write skip it.
            _ThreadExitEvent.Set();
            _Cancel = true;

            bool threadExited = this._NetworkThread.Join(1000); //Abort thread after 1S of waiting.
            if (!threadExited)
            {
                _Log.Info("NetworkProcessingThread() fails to exit, Abort() it");
                this._NetworkThread.Abort();
            }

            // The handler is unsubscribed only after the worker is down, and the scanner is
            // stopped last; Stop returns at once if the handler is not running.
            mNetworkScanner.NewNetworkDataEvent -= mNetworkScanner_NewNetworkDataEvent;
            mNetworkScanner.Stop();
            _IsRunning = false;
        }
        #endregion

        private void NetworkProcessingThreadMethod()
        {
            ThreadRegistry.Instance.AddThread();
            bool exit = false;
            while (!exit)
            {
                // Blocks until either event is signaled; the returned index selects either exit or
                // a batch insert.
                int index = WaitHandle.WaitAny(_ThreadWaitHandles);
                switch (index)
                {
                    case EXITEVENT:
                        exit = true;
                        break;
                    case ADDEVENT:
                        ProcessNetworkData();
                        break;
                    default:
                        throw new ApplicationException("Invalid thread event: ");
                }
            }
            ThreadRegistry.Instance.RemoveThread();
        }

        private void mNetworkScanner_NewNetworkDataEvent(object sender, IncomingDataEventArgs<INetworkData> e)
        {
            //Update thread-safe network array
            IncomingNetworkDataCollection.Instance.AddRange(e.Data.Cast<NetworkData>());
            
            try
            {
                // Locked because ProcessNetworkData reads the same queue on the worker thread.
                lock (this.mLock)
                {
                    foreach (INetworkData data in e.Data)
                    {
                        this._NewNetworkData.Enqueue(data);
                    }
                }
            }
            catch (Exception exc)
            {
                _Log.Fatal("NetworkDatabaseHandler Threw exception attempting to enqueue data", exc);
            }

           // The worker is woken only when a device is active and logging is on; otherwise the
           // data stays queued until a later batch meets both conditions.
           Device activedevice = DeviceManager.Instance.MyActiveDevice;
            if(activedevice != null)
                if(mLogNetworkData == true)
                this._AddNetworkDataEvent.Set();
        }

        private void ProcessNetworkData()
        {
            StringBuilder sqlCommand;
            lock (this.mLock)
            {
                // The query is built while the lock is held so that no batch is enqueued mid-read,
                // while the database call below runs outside the lock so enqueueing is not held up
                // by the write.
                sqlCommand = _NetworkFactory.GetInsertQuery(this._NewNetworkData );
            }
            // The add event is manual-reset, so without this reset WaitAny would keep returning
            // the add index and rerun inserts in a loop.
            this._AddNetworkDataEvent.Reset();
            if (_Cancel)
                return;
            int results = MyDatabaseConnection.RunSqlCommand(sqlCommand);
        }
    }
}
