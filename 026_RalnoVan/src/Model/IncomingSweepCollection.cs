/*
 * Holds swept spectrum readings and the device settings that interpret them, loaded per settings
 * id from a database and switched between with ActivateConfigId.
 * LoadConfigIntoDictionaryFromDatabase fills the per-id dictionaries of device models, start times
 * and sweeps, and ActivateConfigId then copies one id's model and sweeps into MyDeviceModel and
 * MySweepData. IsInitialized acts as a gate: those two getters sleep in 100 ms steps until it is
 * true, so callers on other threads wait while a configuration is being swapped or after
 * FullClear.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Data;

using RalnoVan.Model.IO;

namespace RalnoVan.Model
{
    public sealed class IncomingSweepCollection : IDisposable
    {
        private static int _instanceCount = 0;
        private static IncomingSweepCollection _instance;

        private IncomingSweepCollection()
        {
        }

        public static IncomingSweepCollection Instance
        {
            get
            {
                lock (typeof(IncomingSweepCollection))
                {
                    if (_instance != null)
                        return _instance;

                    if (_instanceCount++ == 0)
                        _instance = new IncomingSweepCollection();
                    else
                        throw new Exception("Only one instance of IncomingSweepCollection can be initialized!");

                    return _instance;
                }
            }
        }

        private DeviceModel _myDeviceModel;
        private List<SweepData> _mySweepData;

        public Dictionary<int, List<SweepData>> SettingsToSweepsDict = new Dictionary<int, List<SweepData>>();
        public Dictionary<int, DateTime> SettingsToStartTimesDict = new Dictionary<int, DateTime>();
        public Dictionary<int, DeviceModel> SettingsToDeviceModelsDict = new Dictionary<int, DeviceModel>();
        public Dictionary<int, string> SettingsToStringsDict = new Dictionary<int, string>();

        private bool _isInitialized;
        private DatabaseConnection _myDatabaseConnection;

        public bool IsInitialized { get { return _isInitialized; } set { _isInitialized = value; } }
        public DeviceModel MyDeviceModel
        {
            get
            {
                // Polls every 100 ms; after FullClear or before the first ActivateConfigId this
                // waits until some thread activates a configuration.
                while (!IsInitialized)
                    Thread.Sleep(TimeSpan.FromMilliseconds(100));
                return _myDeviceModel;
            }
            internal set
            {
                _myDeviceModel = value;
            }
        }
        public List<SweepData> MySweepData
        {
            get
            {
                while (!IsInitialized)
                    Thread.Sleep(TimeSpan.FromMilliseconds(100));
                return _mySweepData;
            }
            private set
            {
                _mySweepData = value;
            }
        }
        /// <summary>
        /// IsInitialized is tested first, so these time getters return their defaults instead of
        /// blocking in MySweepData. MyTimeSpan is the last sweep's time minus the first's, e.g.
        /// sweeps at 10:00:00 and 10:02:30 give 2.5 minutes.
        /// </summary>
        public DateTime MyHeadTime { get { if (!IsInitialized || MySweepData.Count <= 0) return DateTime.MinValue; else return MySweepData[MySweepData.Count - 1].MyTimestamp; } }
        public DateTime MyTailTime { get { if (!IsInitialized || MySweepData.Count <= 0) return DateTime.MaxValue; else return MySweepData[0].MyTimestamp; } }
        public TimeSpan MyTimeSpan { get { if (!IsInitialized || MySweepData.Count <= 0) return new TimeSpan(0); else return MySweepData[MySweepData.Count - 1].MyTimestamp - MySweepData[0].MyTimestamp; } }

        public event EventHandler<IncomingDataEventArgs<SweepData>> IncomingDataEvent;
        public void InvokeIncomingDataEvent(IEnumerable<SweepData> collection)
        {
            if (IncomingDataEvent != null)
                IncomingDataEvent(this, new IncomingDataEventArgs<SweepData>(collection));
        }

       

        public DatabaseConnection MyDatabaseConnection
        {
            get { return _myDatabaseConnection; }
            set { _myDatabaseConnection = value; }
        }

        public void Dispose()
        {
            FullClear();
        }

        public void LoadConfigIntoDictionaryFromDatabase(int configId, string database)
        {
            if (MyDatabaseConnection != null)
                MyDatabaseConnection.Dispose();
            // Any earlier connection is disposed first, and the new one is disposed at the end of
            // this method, so none stays open between loads.
            MyDatabaseConnection = new DatabaseConnection(database);
            //Load the SettingsData
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT * FROM SettingsData ");
            sb.Append("WHERE SettingsID = " + configId);
            if (MyDatabaseConnection.RunSqlCommand(sb) > 0)
            {
                DeviceModel dm = new DeviceModel();

                DataRowCollection rows = MyDatabaseConnection.MyDataTable.Rows;
                // Only the first matching settings row is read; the hardware version text must
                // match a HardwareVersion name or Enum.Parse throws.
                string hardwareVersionString = (string)rows[0]["HardwareVersion"];
                dm.MyHardwareVersion = (HardwareVersion)(System.Enum.Parse(typeof(HardwareVersion), hardwareVersionString));
                long pepochSecondsSinceEpoch = (long)rows[0]["StartTime"];
                // Loading the same configuration again replaces its stored start time.
                SettingsToStartTimesDict[configId] = new DateTime(1970, 1, 1) + new TimeSpan(0, 0, 0, (int)pepochSecondsSinceEpoch);
                long deviceStartingFreq = (long)rows[0]["StartingFrequencyKhz"];
                long frequencyResolutionHz = (long)rows[0]["FrequencyResolutionHz"];
                long readingsPerSweep = (long)rows[0]["ReadingsPerSweep"];
                double amplitudeOffsetDbm = (double)rows[0]["AmplitudeOffsetDbm"];
                double amplitudeResolutionDbm = (double)rows[0]["AmplitudeResolutionDbm"];
                long maxRssi = (long)rows[0]["MaxRssi"];

                dm.MyStartingFrequencyKhz = deviceStartingFreq;
                dm.MyFrequencyResolutionHz = frequencyResolutionHz;
                dm.MyReadingsPerSweep = (int)readingsPerSweep;
                dm.MyAmplitudeOffsetDbm = (float)amplitudeOffsetDbm;
                dm.MyAmplitudeResolutionDbm = (float)amplitudeResolutionDbm;
                dm.MyRssiMax = (int)maxRssi;
                dm.InitializeLookupTables();

                // Indexer assignment replaces a model loaded earlier for the same id.
                SettingsToDeviceModelsDict[configId] = dm;

                //Load the SentSweepData
                sb = new StringBuilder();
                sb.Append("SELECT * FROM SentSweepData ");
                sb.Append("WHERE SettingsID = " + configId);
                sb.Append(" ORDER BY TimestampMilliseconds;");

                // Sweeps are read only when the settings row exists. With no sweep rows the id
                // gets a model and start time but no sweep list, and ActivateConfigId would then
                // throw for it.
                if (MyDatabaseConnection.RunSqlCommand(sb) > 0)
                {
                    rows = MyDatabaseConnection.MyDataTable.Rows;
                    List<SweepData> sweepColl = new List<SweepData>(rows.Count);
                    for (int i = 0; i < rows.Count; ++i)
                    {
                        // Example: a stored value of 1500000123456 gives 1500000123 seconds and a
                        // 456 ms fragment.
                        long secondsSinceEpoch = (long)rows[i]["TimestampMilliseconds"] / 1000;
                        long msFragment = (long)rows[i]["TimestampMilliseconds"] % 1000;
                        string blobString = (string)rows[i]["SweepBlob"];
                        // The same column feeds both seconds and milliseconds; the seconds are its
                        // whole-second part and the fragment is the remaining milliseconds.
                        SweepData sd = new SweepData(Utilities.StringToByteArray(blobString), (int)secondsSinceEpoch, (int)msFragment);

                        sweepColl.Add(sd);
                    }

                    if (!SettingsToSweepsDict.ContainsKey(configId))
                        SettingsToSweepsDict.Add(configId, new List<SweepData>());
                    // Appends, so loading the same id twice stores each sweep twice, while the
                    // model and start time are replaced.
                    SettingsToSweepsDict[configId].AddRange(sweepColl);
                }
            }
            MyDatabaseConnection.Dispose();
        }

        public void InvokeIncomingDataEventByProxy(IEnumerable<SweepData> collection)
        {
            InvokeIncomingDataEvent(collection);
        }

        public void FullClear()
        {
            // Closing the gate makes MyDeviceModel and MySweepData wait until the next
            // ActivateConfigId.
            IsInitialized = false;
            MySweepData = null;
            MyDeviceModel = null;
            SettingsToSweepsDict.Clear();
            SettingsToStartTimesDict.Clear();
            SettingsToDeviceModelsDict.Clear();
            SettingsToStringsDict.Clear();
        }

        public float FreqPtToMhz(float freqPt)
        {
            // Maps a reading index to MHz linearly: with 0.5 MHz resolution and a 2400 MHz
            // minimum, point 10 gives 2405 MHz. Reading MyDeviceModel waits until a configuration
            // is active.
            return freqPt * MyDeviceModel.MyFrequencyResolutionMhz + MyDeviceModel.MyMinFrequencyMhz;
        }

        public int MhzToFreqPt(float mhz)
        {
            // Inverse mapping scaled by readings per sweep over the span: 100 readings over 2400
            // to 2500 MHz puts 2450 MHz at point 50. Math.Round rounds halves to even, so 2.5
            // becomes 2.
            return (int)Math.Round((double)(MyDeviceModel.MyReadingsPerSweep * (mhz - MyDeviceModel.MyMinFrequencyMhz) / (MyDeviceModel.MyMaxFrequencyMhz - MyDeviceModel.MyMinFrequencyMhz)));
        }

        public void ActivateConfigId(int configId)
        {
            // The gate is closed while both fields are swapped, so waiting readers resume only
            // after model and sweeps come from the same id. An unknown id throws
            // KeyNotFoundException and leaves the gate closed.
            IsInitialized = false;
            MyDeviceModel = SettingsToDeviceModelsDict[configId];
            MySweepData = SettingsToSweepsDict[configId];
            IsInitialized = true;
        }
    }
}
