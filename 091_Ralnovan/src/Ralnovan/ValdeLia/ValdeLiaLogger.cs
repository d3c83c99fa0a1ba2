/*
 * Logs spectrum sweeps from one device under one config id. Start opens the device, publishes a
 * device model and display name for the id in the shared IncomingSweepCollection, subscribes to
 * sweep events and starts a worker thread. Each sweep event adds the sweep to the id's in-memory
 * history, which is trimmed to one hour, forwards it to listeners when the device is active, and
 * queues it. The worker waits on a stop event and a data event, drains the queue under a lock and
 * writes the batch as SQL INSERT statements. Stop signals the worker, waits up to one second
 * before aborting it, then detaches from the device; Dispose calls Stop and releases the database
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using log4net;
using log4net.Config;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using IncomingSweepCollection = RalnoVan.WiSpy.IncomingSweepCollection;

namespace RalnoVan.ValdeLia
{
    public sealed class ValdeLiaLogger : IDisposable
    {
        #region Constructors
        // Instance constructor, one per device chosen
        public ValdeLiaLogger(Device device, int configId, String logDatabase)
        {
            MyConfigId = configId;
            MyDevice = device;
            MyDatabaseConnection = new DatabaseConnection(logDatabase);

            // Creates the sweep storage for this id before any sweep can arrive, because
            // SweepReadHandler indexes SettingsToSweepsDict[MyConfigId] without checking for it.
            IncomingSweepCollection.Instance.SettingsToStartTimesDict.Add(MyConfigId, DateTime.Now);
            IncomingSweepCollection.Instance.AddSweepStorageForConfigId(MyConfigId);

            // The order matters: when both handles are signaled, WaitAny returns the lowest index,
            // so stop (index 0) wins over pending data (index 1).
            _myWaitHandles = new WaitHandle[] { _stopEvent, _dataEvent };
            // Kept in a field so the same delegate instance is attached in Start and removed in
            // Stop.
            _sweepHandler = SweepReadHandler;
        }
        #endregion

        #region Constants

        // index matches the StopEvent and DataEvent constants
        private readonly WaitHandle[] _myWaitHandles;

        // handler for incoming datapoints
        private readonly EventHandler<DataEventArgs<SweepData>> _sweepHandler;
        #endregion

        #region Private members

        //device that we are logging metrics from
        private bool _isActiveDevice;
        private int _myConfigId;
        private DatabaseConnection _myDatabaseConnection;

        private Device _myDevice;
        private static ILog _myLog;
        private bool _shutdownPending;
        private Thread _myHandlerThread;

        private readonly Queue<SweepData> _mySweepQueue = new Queue<SweepData>();
        private readonly ManualResetEvent _dataEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);

        private bool _myLogValdeLiaData = true;

        // Lock for the sweep incoming from the ValdeLia
        // Do not hold other locks when locking this
        private readonly object _mySweepQueueLock = new object();
        private readonly object _shutdownLock = new object();
        #endregion

        #region Constants
        private const int StopEvent = 0;
        private const int DataEvent = 1;
        #endregion

        public bool IsActiveDevice
        {
            get
            {
                return _isActiveDevice;
            }
            set
            {
                // Activation runs only on a false-to-true change; setting false just clears the
                // flag.
                if (value != _isActiveDevice)
                {
                    _isActiveDevice = value;
                    if (_isActiveDevice)
                    {
                        bool gatheringDataIsStarting = IncomingSweepCollection.Instance.ActivateConfigId(MyConfigId);
                    }
                }
            }
        }

        private int MyConfigId
        {
            get { return _myConfigId; }
            set { _myConfigId = value; }
        }

        private DatabaseConnection MyDatabaseConnection
        {
            get { return _myDatabaseConnection; }
            set { _myDatabaseConnection = value; }
        }

        public Device MyDevice
        {
            get { return _myDevice; }
            private set { _myDevice = value; }
        }

        private static ILog MyLogger
        {
            get
            {
                // log4net is configured from the XML configuration only on the first logger
                // access.
                if (_myLog == null)
                {
                    XmlConfigurator.Configure();
                    _myLog = LogManager.GetLogger("DataFileHandler");
                }
                return _myLog;
            }
        }

        public bool MyLogValdeLiaData
        {
            get { return _myLogValdeLiaData; }
            set { _myLogValdeLiaData = value; }
        }

        private Thread MyHandlerThread
        {
            get { return _myHandlerThread; }
            set { _myHandlerThread = value; }
        }

        private bool ShutdownPending
        {
            // Locked so the control thread's write and the worker's reads share one consistent
            // value.
            get { lock (_shutdownLock) { return _shutdownPending; } }
            set { lock (_shutdownLock) { _shutdownPending = value; } }
        }

        public void Dispose()
        {
            MyLogger.Info("DataFileHandler::Dispose() called");

            Stop();

            // Only the display string that WriteHeader registered is removed here.
            IncomingSweepCollection.Instance.SettingsToStringsDict.Remove(MyConfigId);

            _myDatabaseConnection.Dispose();
        }

        public static string ByteArrayToString(byte[] ba)
        {
            // BitConverter gives dash-separated pairs, for example {0x0A, 0xFF} becomes "0A-FF",
            // then "0AFF"; an empty array gives an empty string.
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }

        public bool Start()
        {
            try
            {
                MyDevice.Open();

                WriteHeader();
                if (IsActiveDevice)
                {
                    //Device just opened, save the model object that knows about it to the dictionary.
                    //it may have already been opend, this will just replace the one it already had.

                    bool gatheringDataIsStarting = IncomingSweepCollection.Instance.ActivateConfigId(MyConfigId);
                }
            }
            catch (Exception ex)
            {
                // Any failure in Open, WriteHeader or activation ends here: Start returns false,
                // the handler is not attached and no worker starts.
                MyLogger.Fatal("Unable to initialize device", ex);

                MyDevice.Close();

                return false;
            }

            MyDevice.SweepReadEvent += _sweepHandler;

            // Reset so that a Start after Stop does not find the stop event still set and end the
            // new worker at once.
            _stopEvent.Reset();
            ShutdownPending = false;

            {
                // Stop never clears this field, so a restart on the same instance also logs this
                // warning.
                if (_myHandlerThread != null)
                {
                    MyLogger.Warn("Second thread created");
                }

                _myHandlerThread = new Thread(SweepProcessorThreadFunc);
                _myHandlerThread.Start();
            }

            return true;
        }

        public void Stop()
        {
            // The event wakes a waiting worker, and the flag makes a ProcessSweeps call that is
            // already running return between sweeps.
            _stopEvent.Set();
            ShutdownPending = true;
            if (_myHandlerThread != null)
            {
                // Waits at most 1000 ms for the worker to leave its loop before aborting it.
                if (!_myHandlerThread.Join(1000))
                {
                    MyLogger.Info("MyHandlerThread failed to close normally");
                    _myHandlerThread.Abort();
                }
            }

            if (_myDevice != null)
            {
                // Detached only after the worker has stopped, so sweeps that arrive in between are
                // still queued but are not written.
                MyDevice.SweepReadEvent -= _sweepHandler; // detach event handler
                MyDevice.Close();
            }
        }

        //  this function will take the Queue<Sweep> data outside the lock
        //  the QUEUE lock scope is minimized so the other objects can acquire it quickly.
        //  once the data is moved outside the lock
        //  ShutdownPending is checked to see if the device is shutting down, if it is it returns.
        //  data is then turned into a StringBuilder with sql statements attached to it
        //  ShutdownPending is checked to see if the device is shutting down, if it is it returns.
        //  the runsql function is called to save the data.
        private void ProcessSweeps()
        {
            // Stays empty when the queue is already drained, which gives an empty batch.
            SweepData[] sweepDataArray = new SweepData[0];
            // Lock *only* long enough to copy the queue to our local queue
            lock (_mySweepQueueLock)
            {
                if (_mySweepQueue.Count > 0)
                {
                    sweepDataArray = _mySweepQueue.ToArray();
                    _mySweepQueue.Clear();
                }
                // The reset happens inside the same lock that SweepReadHandler holds to enqueue
                // and set the event. A sweep that arrives after the copy therefore sets the event
                // again and is not left waiting.
                _dataEvent.Reset();
            }

            if (ShutdownPending)
            {
                return;
            }

            // format sql statements
            StringBuilder long_sql_string = new StringBuilder();

            // With id 7, MySecond 100, MyMillisecond 250 and bytes {0x0A, 0xFF}, this appends
            // "...'sweep_data')VALUES (7, 100, 250, '0AFF');".
            foreach (SweepData sweepData in sweepDataArray)
            {
                if (ShutdownPending)
                {
                    return;
                }
                string hex = ByteArrayToString(sweepData.ToArray());

                long_sql_string.Append("INSERT INTO 'sweep' ('settings_id', 'seconds_since_epoch', 'milliseconds', 'sweep_data')");
                long_sql_string.Append("VALUES (");
                long_sql_string.Append(MyConfigId);
                long_sql_string.Append(", ");
                long_sql_string.Append(sweepData.MySecond);
                long_sql_string.Append(", ");
                long_sql_string.Append(sweepData.MyMillisecond);
                long_sql_string.Append(", '");
                long_sql_string.Append(hex);
                long_sql_string.Append("');");
            }
            // The whole batch goes to the database in one call, and only while logging is enabled.
            // If the array was empty, an empty builder is passed.
            if (MyLogValdeLiaData)
                _myDatabaseConnection.RunSqlCommand(long_sql_string);

        }//end ProcessSweeps

        private void SweepProcessorThreadFunc()
        {
            // Removed from the registry only on the stop path below.
            ThreadRegistry.Instance.AddThread();

            while (true)
            {
                // Blocks with no timeout until stop or data is signaled.
                int eventFired = WaitHandle.WaitAny(_myWaitHandles);

                switch (eventFired)
                {
                    case StopEvent:
                        {
                            ThreadRegistry.Instance.RemoveThread();

                            MyLogger.Info("FileHandler SweepProcessor() thread terminating");
                            return;
                        }
                    case DataEvent:
                        {
                            // The data event stays reset until the next sweep arrives, so the loop
                            // blocks again after draining.
                            ProcessSweeps();
                            continue;
                        }
                    default:
                        throw new ApplicationException("Invalid event signaled.");
                }
            }
        }

        private void SweepReadHandler(object sender, DataEventArgs<SweepData> e)
        {
            // Adds the sweep to the shared per-id history, which SweepReadHandler keeps in arrival
            // order.
            if (_isActiveDevice)
            {
                lock (IncomingSweepCollection.MySweepDataLock)
                {
                    IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].Add(e.Data);
                }
            }
            else
            {
                IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].Add(e.Data);
            }
            //remove anything more than an hour older than the latest sweep.
            TimeSpan keepMistDataThreshhold = TimeSpan.FromHours(1.0);
            lock (IncomingSweepCollection.MySweepDataLock)
            {
                int count = IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].Count;
                DateTime earliest = IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId][0].MyTimestamp;
                DateTime latest = IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId][count - 1].MyTimestamp;
                // Drops the oldest entries while the span from first to last is over one hour. For
                // example, with 0:00, 0:30 and 1:10 the span is 70 minutes, so 0:00 is removed;
                // the span is now 40 minutes and the loop ends.
                while (latest - earliest > keepMistDataThreshhold)
                {
                    IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].RemoveAt(0);
                    earliest = IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId][0].MyTimestamp;
                }
            }
            if (_isActiveDevice)
            {
                // Only an active device forwards the sweep, wrapped in a one-item list, to the
                // collection's incoming-data event.
                List<SweepData> sweepData = new List<SweepData>();
                sweepData.Add(e.Data);
                IncomingSweepCollection.Instance.CallInvokeIncomingDataEventByProxy(sweepData);
            }

            // Signal the processing thread
            lock (_mySweepQueueLock)
            {
                // The sweep is queued and the worker is woken under the queue lock, matching the
                // reset in ProcessSweeps.
                _mySweepQueue.Enqueue(e.Data);
                _dataEvent.Set();
            }
        }

        private void WriteHeader()
        {
            // The hardware version is converted between the two enum types by name, and a name
            // missing from the target enum throws into Start's catch. The start frequency is
            // rounded to whole kHz, and MyRssiMax is capped at 256.
            RalnoVan.WiSpy.DeviceModel dm = new RalnoVan.WiSpy.DeviceModel
            {
                MyHardwareVersion = (RalnoVan.WiSpy.Enums.HardwareVersion)System.Enum.Parse(typeof(RalnoVan.WiSpy.Enums.HardwareVersion), MyDevice.MyHardwareVersion.ToString()),
                MyStartingFrequencyKhz =
                    (float)Math.Round(MyDevice.MySweepSettings.MyStartFrequencyHz / 1000d),
                MyFrequencyResolutionHz =
                    (float)Math.Round(MyDevice.MySweepSettings.MyStepSizeHz),
                MyReadingsPerSweep = (int)MyDevice.MySweepSettings.MyReadingsPerSweep,
                MyAmplitudeOffsetDbm = MyDevice.MyAmplitudeOffsetDbm,
                MyAmplitudeResolutionDbm = MyDevice.MyAmplitudeResolutionDbm,
                MyRssiMax = Math.Min(MyDevice.MyMaxRssi, 256)
            };

            dm.InitializeLookupTables();
            // An existing model for this configId is replaced, so Start may run again on one
            // instance.
            IncomingSweepCollection.Instance.SettingsToDeviceModelsDict[MyConfigId] = dm;
            // With a 2,400,000,000 Hz start, a 500,000 Hz step and 200 readings, the low edge is
            // 2400 and the high edge is 2400 + 100 = 2500. The display name becomes "<name> @ 2400
            // - 2500MHz"; the high edge is truncated, not rounded.
            int mhzLowEdge = (int)(Math.Round(MyDevice.MySweepSettings.MyStartFrequencyHz / 1e6f)); //Convert Hz to MHz
            int mhzHighEdge = (int)(mhzLowEdge + MyDevice.MySweepSettings.MyStepSizeHz * MyDevice.MySweepSettings.MyReadingsPerSweep / 1e6f); //Convert Hz to MHz
            string displayName = MyDevice.MyName + " @ " + mhzLowEdge + " - " + mhzHighEdge + "MHz";
            string prettifyString = displayName; //No pretty function here
            IncomingSweepCollection.Instance.SettingsToStringsDict[MyConfigId] = prettifyString;
        }
    }// End class
}// End namespace
