/*
 * Keeps one process-wide store of sweep configurations read from a database, each keyed by a
 * settings id with its DeviceModel, start time and sweep list, and exposes one of them as the
 * active set. LoadConfigIntoDictionaryFromDatabase fills the dictionaries. ActivateConfigId then
 * points MyDeviceModel and MySweepData at one id and sets IsInitialized. The getters of those two
 * properties poll until IsInitialized is true, so readers on other threads wait during a switch or
 * after FullClear. The time-range properties check IsInitialized first and return fixed defaults
 * instead of waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using Ralnovan.WiSpy;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;

namespace RalnoVan.WiSpy
{
    public sealed class IncomingSweepCollection : IDisposable
    {
        #region Public Fields

        public static readonly object MySweepDataLock = new object();

        /// <summary>
        /// All four dictionaries use the settings id as key, and FullClear empties them together.
        /// </summary>
        public Dictionary<int, DeviceModel> SettingsToDeviceModelsDict = new Dictionary<int, DeviceModel>();
        public Dictionary<int, DateTime> SettingsToStartTimesDict = new Dictionary<int, DateTime>();
        public Dictionary<int, string> SettingsToStringsDict = new Dictionary<int, string>();
        public Dictionary<int, TimeCappedList<SweepData>> SettingsToSweepsDict = new Dictionary<int, TimeCappedList<SweepData>>();

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Created together with the type; the private constructor leaves Instance as the only way
        /// to reach it.
        /// </summary>
        private static IncomingSweepCollection _instance = new IncomingSweepCollection();
        private DeviceModel _myDeviceModel;
        private TimeCappedList<SweepData> _mySweepData;
        /// <summary>
        /// Makes ActivateConfigId and FullClear run one at a time, so the active model and sweep
        /// list change as a pair.
        /// </summary>
        private object _myInitializationLock = new object();

        #endregion Private Fields

        #region Public Events

        public RegisteredEventHandler<IncomingDataEventArgs<SweepData>> IncomingDataEvent =
            new RegisteredEventHandler<IncomingDataEventArgs<SweepData>>();

        #endregion Public Events

        #region Private Constructors

        private IncomingSweepCollection ()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        public static IncomingSweepCollection Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// ActivateConfigId and FullClear switch this flag under the lock; while it is false, the
        /// MyDeviceModel and MySweepData getters block.
        /// </summary>
        public bool IsInitialized { get; set; }

        public DatabaseConnection MyDatabaseConnection { get; set; }

        public DeviceModel MyDeviceModel
        {
            get {
                // Polls every 100 ms with no timeout, so a caller waits until some config is
                // activated.
                while (!IsInitialized) {
                    Thread.Sleep(TimeSpan.FromMilliseconds(100));
                }
                return _myDeviceModel;
            }
            internal set { _myDeviceModel = value; }
        }

        public DateTime MyHeadTime
        {
            get {
                if (!IsInitialized || MySweepData.Count <= 0)
                    return DateTime.MinValue;
                // The newest sweep is the last element, because the loader appends rows ordered by
                // seconds and then milliseconds; an inactive or empty store gives
                // DateTime.MinValue.
                return MySweepData[MySweepData.Count - 1].MyTimestamp;
            }
        }

        public TimeCappedList<SweepData> MySweepData
        {
            get {
                while (!IsInitialized) {
                    Thread.Sleep(TimeSpan.FromMilliseconds(100));
                }
                return _mySweepData;
            }
            private set { _mySweepData = value; }
        }

        public DateTime MyTailTime
        {
            get {
                // An inactive or empty store gives MaxValue, so the tail is later than the head
                // when nothing is loaded.
                if (!IsInitialized || MySweepData.Count <= 0)
                    return DateTime.MaxValue;
                return MySweepData[0].MyTimestamp;
            }
        }

        public TimeSpan MyTimeSpan
        {
            get {
                // Span from the first sweep to the last: sweeps at 10:00:00 and 10:00:05 give 5
                // seconds; an inactive or empty store gives zero.
                if (!IsInitialized || MySweepData.Count <= 0)
                    return new TimeSpan(0);
                DateTime tail = MySweepData[0].MyTimestamp;
                DateTime head = MySweepData[MySweepData.Count - 1].MyTimestamp;
                return head - tail;
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void CallInvokeIncomingDataEventByProxy (IEnumerable<SweepData> collection)
        {
            // Lets other code raise IncomingDataEvent with this store as sender and the given
            // sweeps as payload.
            IncomingDataEvent.Raise(this, new IncomingDataEventArgs<SweepData>(collection));
        }

        public void Dispose ()
        {
            FullClear();
        }

        /// <summary>
        /// Returns false and leaves the active pair untouched unless both a model and a sweep list
        /// exist for the id, so a load for that id must come first.
        /// </summary>
        public bool ActivateConfigId (int configId)
        {
            lock (_myInitializationLock) {
                DeviceModel model ;
                if (!SettingsToDeviceModelsDict.TryGetValue(configId, out model)) {
                    return false;
                }
                TimeCappedList<SweepData> sweepData;
                if (!SettingsToSweepsDict.TryGetValue(configId, out sweepData)) {
                    return false;
                }

                // Clearing the flag first makes the blocking getters wait while the pair is
                // swapped.
                IsInitialized = false;
                MyDeviceModel = model;
                MySweepData = sweepData;
                IsInitialized = true;
                return true;
            }
        }

        public void AddSweepStorageForConfigId (int configId)
        {
            // Replaces any list already stored for the id, which drops the sweeps it held.
            SettingsToSweepsDict[configId] = new TimeCappedList<SweepData>();
        }

        public void FullClear ()
        {
            // After this, the blocking getters wait for the next ActivateConfigId, and the time
            // properties return their empty defaults.
            lock (_myInitializationLock) {
                IsInitialized = false;
                MySweepData = null;
                MyDeviceModel = null;
                SettingsToSweepsDict.Clear();
                SettingsToStartTimesDict.Clear();
                SettingsToDeviceModelsDict.Clear();
                SettingsToStringsDict.Clear();
            }
        }

        /// <summary>
        /// Opens a new connection to the given database after disposing the previous one, then
        /// reads the settings and then the sweeps for one id. If either query returns no rows, it
        /// disposes the connection and returns, keeping whatever it had already recorded.
        /// </summary>
        public void LoadConfigIntoDictionaryFromDatabase (int configId, string database)
        {
            if (null != MyDatabaseConnection) {
                MyDatabaseConnection.Dispose();
            }
            MyDatabaseConnection = new DatabaseConnection(database);

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
                sb.Append("device, ");
                sb.Append("start_time, ");
                sb.Append("starting_frequency, ");
                sb.Append("frequency_resolution, ");
                sb.Append("readings_per_sweep, ");
                sb.Append("amplitude_offset, ");
                sb.Append("amplitude_resolution, ");
                sb.Append("rssi_max ");
            sb.Append("FROM settings WHERE ");
                sb.Append("id = " + configId + "");

            // Only the first returned row is read; a response of zero or less stops before any
            // dictionary changes.
            int response = MyDatabaseConnection.RunSqlCommand(sb);
            if (response <= 0) {
                MyDatabaseConnection.Dispose();
                return;
            }

            DeviceModel model = new DeviceModel();
            
            DataRowCollection collection = MyDatabaseConnection.MyDataTable.Rows;
            string device = (string)collection[0]["device"];
            // Enum.Parse throws ArgumentException when the device text is not a HardwareVersion
            // name. Row values are unboxed directly, so each column must hold exactly the type
            // cast here, or an InvalidCastException is thrown.
            model.MyHardwareVersion = (HardwareVersion)System.Enum.Parse(typeof(HardwareVersion), device);
            
            long startTime = (long)collection[0]["start_time"];
            // Stored time is Unix seconds; the int cast limits it to values fitting in 32 bits.
            // Loading the same id again replaces its stored start time.
            SettingsToStartTimesDict[configId] = new DateTime(1970,1,1) + new TimeSpan(0,0,0,(int)startTime);
            
            long startingFrequency = (long)collection[0]["starting_frequency"];
            long frequencyResolution = (long)collection[0]["frequency_resolution"];
            long readingsPerSweep = (long)collection[0]["readings_per_sweep"];
            double amplitudeOffset = (double)collection[0]["amplitude_offset"];
            double amplitudeResolution = (double)collection[0]["amplitude_resolution"];
            long rssiMax = (long)collection[0]["rssi_max"];

            model.MyStartingFrequencyKhz = startingFrequency;
            model.MyFrequencyResolutionHz = frequencyResolution;
            model.MyReadingsPerSweep = (int)readingsPerSweep;
            model.MyAmplitudeOffsetDbm = (float)amplitudeOffset;
            model.MyAmplitudeResolutionDbm = (float)amplitudeResolution;

            model.MyRssiMax = Math.Min((int) rssiMax, 256); // WiSpyRssi is 8-bit, so never use more than 256 for rssiMax
            // Throws for hardware versions that InitializeLookupTables does not list. The throw
            // comes before the model is stored but after the start time above is recorded.
            model.InitializeLookupTables();
            // The model is stored before the sweep query, so an id with no sweep rows has a model
            // but no sweep list unless AddSweepStorageForConfigId made one, and ActivateConfigId
            // fails for it.
            SettingsToDeviceModelsDict[configId] = model;

            sb = new StringBuilder();
            sb.Append("SELECT seconds_since_epoch, milliseconds, sweep_data ");
            sb.Append("FROM sweep WHERE ");
            sb.Append("settings_id = " + configId + "");
            sb.Append(" ORDER BY seconds_since_epoch, milliseconds");
            response = MyDatabaseConnection.RunSqlCommand(sb);
            if (response <= 0) {
                MyDatabaseConnection.Dispose();
                return;
            }
            collection = MyDatabaseConnection.MyDataTable.Rows;

            LockingList<SweepData> sweepData = new LockingList<SweepData>(collection.Count);
            for (int i = 0; i < collection.Count; i++) {
                var secondsUnix = (long)collection[i]["seconds_since_epoch"];
                var milliseconds = (long)collection[i]["milliseconds"];
                var rssis = (string)collection[i]["sweep_data"];
                // Seconds and milliseconds are narrowed to int, and Utilities.StringToByteArray
                // turns the sweep_data text into a byte array.
                SweepData sweep = new SweepData(Utilities.StringToByteArray(rssis), (int)secondsUnix, (int) milliseconds);
                sweepData.Add(sweep);
            }
            if (!SettingsToSweepsDict.ContainsKey(configId)) {
                SettingsToSweepsDict.Add(configId, new TimeCappedList<SweepData>());
            }
            // Appends to any existing list, so loading the same id twice keeps the earlier sweeps
            // and adds the new ones after them.
            SettingsToSweepsDict[configId].AddRange(sweepData);
            MyDatabaseConnection.Dispose();
        }

        public int MhzToStepIndex (float mhz)
        {
            // Maps a frequency to a reading index by scaling its offset from the minimum by
            // MyReadingsPerSweep over the span. With 100 readings over 2400 to 2499 MHz, 2450 MHz
            // gives 100 * 50 / 99 = 50.5, which rounds to 51. Math.Round rounds halves to even,
            // and frequencies below the minimum give negative results. Each MyDeviceModel read
            // blocks until a config is active.
            return
                (int)
                Math.Round((double)
                           (
                               (MyDeviceModel.MyReadingsPerSweep*(mhz - MyDeviceModel.MyMinFrequencyMhz)) /
                               (MyDeviceModel.MyMaxFrequencyMhz - MyDeviceModel.MyMinFrequencyMhz)
                           )
                );
        }

        #endregion Public Methods
    }
}
