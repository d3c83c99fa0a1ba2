/*
 * Migrates a SQLite recording database to a newer layout through a fixed sequence of SQL steps,
 * all run on the connection and database name given to the constructor. Upgrade first adds and
 * fills a Channel column on SweepData, empties Yama and rewrites RecordedData. It then reads the
 * sweeps for each channel into memory and inserts them into the Channel table as batched multi-row
 * INSERTs, copies WifiData rows into WiFi the same way, and finally drops WifiData. After several
 * of these steps the Version row in Meta is rewritten, so the stored version names the last step
 * that finished. AttemptRecovery runs only when a "sweeps" table exists, and it repeats each
 * transfer whose target table holds fewer rows than its source. Batch transfers report their
 * progress through DatabaseStateChangeEvent.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Model.Persistence;
using RalnoVan.Settings;
using RalnoVan.Wifi;
using RalnoVan.WiSpy;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;

namespace RalnoVan.Model.Recording.Transforms
{
    using DatabaseConnection = RalnoVan.Model.Persistence.DatabaseConnection;

    public class UpgradeDatabase11To12
    {
        /// <summary>
        /// Base value for the progress steps below; divided by 100 it gives 0.01, one percent of
        /// the rows in a transfer.
        /// </summary>
        private const double DATABASE_UPDATE_THRESHOLD = 1;

        /// <summary>
        /// A WiSpy progress event is raised only once the completed fraction has grown by at least
        /// this 0.01 since the last event.
        /// </summary>
        private const double UPGRADING_WISPY_THRESHOLD = DATABASE_UPDATE_THRESHOLD / 100d;

        /// <summary>
        /// The same 0.01 step, applied to the Wifi transfer.
        /// </summary>
        private const double UPGRADING_WIFI_THRESHOLD = DATABASE_UPDATE_THRESHOLD / 100d;

        /// <summary>
        /// Passed as the size of each binary signal-strength parameter built in InsertIntoChannel.
        /// </summary>
        private const int NUMBER_OF_CHANNELS = 20;

        /// <summary>
        /// Rows per multi-row INSERT into Channel, and the unit that progress is counted in; a
        /// channel with 250 sweeps is written as three statements of 100, 100 and 50 rows.
        /// </summary>
        private const int NUMBER_OF_SWEEP_SETS_TO_INSERT = 100;

        /// <summary>
        /// Rows per multi-row INSERT into WiFi, batched the same way as sweeps.
        /// </summary>
        private const int NUMBER_OF_WIFI_DATA_TO_INSERT = 100;

        #region Fields

        private readonly Logger logger;

        /// <summary>
        /// Database name passed on every call to the connection; every query in this class targets
        /// it.
        /// </summary>
        private string itsDatabase;

        private DatabaseConnection itsDatabaseConnection; 

        #endregion

        #region Properties

        protected string ItsDatabase
        {
            get { return itsDatabase; }
            set { itsDatabase = value; }
        }

        protected DatabaseConnection ItsDatabaseConnection
        {
            get { return itsDatabaseConnection; }
            set { itsDatabaseConnection = value; }
        }

        private Logger ItsLogger
        {
            get { return logger; }
        }

        /// <summary>
        /// Evaluates to 0.01, the same value as the two step constants above.
        /// </summary>
        private double ItsProgressThreshold
        {
            get { return DATABASE_UPDATE_THRESHOLD / 100d; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised during batch transfers with the completed percentage as a string, such as "40".
        /// </summary>
        public RegisteredEventHandler<DatabaseStateEventArgs> DatabaseStateChangeEvent = new RegisteredEventHandler<DatabaseStateEventArgs>();

        public RegisteredEventHandler<ErrorMessageEventArgs> NotifyUserEvent = new RegisteredEventHandler<ErrorMessageEventArgs>();

        #endregion

        /// <summary>
        /// Only the database name and the connection are kept; every later method works through
        /// these two.
        /// </summary>
        public UpgradeDatabase11To12(string database, DatabaseConnection dbConnection, RecordingDatabaseManager recordingDatabaseManager)
        {
            this.logger = new Logger(this);

            ItsDatabase = database;
            ItsDatabaseConnection = dbConnection;
        }

        /// <summary>
        /// If "sweeps" has more rows than "sweep", the sweep table is dropped and the Wifi rows are
        /// copied again. If "Channels" has more rows than "Channel", Channel is emptied and every
        /// sweep is re-read per channel from SweepData and inserted again. WifiData is dropped at
        /// the end whichever branch ran. Nothing happens when "sweeps" is absent.
        /// </summary>
        public void AttemptRecovery()
        {
            bool hasSweepTable = ItsDatabaseConnection.HasTable(ItsDatabase, "sweeps");
            if (hasSweepTable)
            {
                //Need to transfer data between "sweeps" and "sweep" tables.
                int numberOfRowsSweeps = ItsDatabaseConnection.GetTableRowCount(ItsDatabase, "sweeps");
                int numberOfRowsSweep = ItsDatabaseConnection.GetTableRowCount(ItsDatabase, "sweep");
                // Equal counts, or fewer rows in "sweeps", skip this transfer.
                if (numberOfRowsSweeps > numberOfRowsSweep)
                {
                    string dropSweepTableIfItExists = "DROP TABLE IF EXISTS sweep";
                    ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, dropSweepTableIfItExists);

                    // If WifiData was already dropped, GetWifiDataStatements returns an empty
                    // array and TransferWifiData returns without writing.
                    IEnumerable<WifiData> wifiStatements = this.GetWifiDataStatements();
                    this.TransferWifiData(wifiStatements);
                }

                //Need to move Channels table data into Channel table.
                int numberOfRowsChannel = ItsDatabaseConnection.GetTableRowCount(ItsDatabase, "Channel");
                int numberOfRowsChannels = ItsDatabaseConnection.GetTableRowCount(ItsDatabase, "Channels");
                if (numberOfRowsChannels > numberOfRowsChannel)
                {
                    // Emptying Channel before the reinsertion keeps each sweep from appearing
                    // twice.
                    string dropChannelsTableIfItExists = "DELETE FROM Channel";
                    ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, dropChannelsTableIfItExists);

                    IEnumerable<int> channelSpecificsStatements = this.GetChannelSpecificsStatements();
                    Dictionary<int, SweepData[]> channelSpecificsPerChannel = this.GetChannelData(channelSpecificsStatements);
                    foreach (KeyValuePair<int, SweepData[]> currentChannelWiSpyData in channelSpecificsPerChannel)
                        this.TransferWiSpyData(currentChannelWiSpyData.Value, currentChannelWiSpyData.Key);
                }

                // Runs after both transfers because it drops WifiData, the source of the Wifi
                // copy; IF EXISTS lets it pass when the table is already gone.
                this.CleanUpWifiData();
            }
        }

        /// <summary>
        /// Writes the version string into the Meta row whose Attribute is 'Version', binding the
        /// value as a parameter. If no such row exists, the UPDATE changes nothing.
        /// </summary>
        public void UpdateVersion(string newVersion)
        {
            string updateVersion = "UPDATE Meta SET Value = @version WHERE Attribute = 'Version';";
            IList<SQLiteParameter> updateVersionParameters = new List<SQLiteParameter>();
            SQLiteParameter versionParameter = new SQLiteParameter("@version", System.Data.DbType.String) { Value = newVersion };
            updateVersionParameters.Add(versionParameter);
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, updateVersion, updateVersionParameters);
        }

        /// <summary>
        /// The steps run in this order because later ones depend on earlier ones. GetChannelData
        /// filters SweepData by the Channel column that ConvertSweepDataToByteArrays adds and
        /// fills. CleanUpWifiData drops WifiData only after TransferWifiData has read it.
        /// </summary>
        public void Upgrade()
        {
            this.ConvertSweepDataToByteArrays();

            this.RemoveUnusedKoanNode();

            this.ConvertDDToDDDDandDDDC();

            IEnumerable<int> channelStatements = this.GetSweepChannelStatements();
            Dictionary<int, SweepData[]> channelData = this.GetChannelData(channelStatements);
            foreach (KeyValuePair<int, SweepData[]> currentChannelData in channelData)
                this.TransferWiSpyData(currentChannelData.Value, currentChannelData.Key);

            IEnumerable<WifiData> wifiStatements = this.GetWifiDataStatements();
            this.TransferWifiData(wifiStatements);

            this.CleanUpWifiData();
        }

        #region Upgrade11To12 changes

        /// <summary>
        /// Deletes every Yama row while keeping the table, then records the matching version.
        /// </summary>
        private void RemoveUnusedKoanNode()
        {
            string removeUnusedKoanNode = "DELETE FROM Yama";
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, removeUnusedKoanNode);

            this.UpdateVersion(ModelUtilities.DATABASE_VERSION_WITHOUT_KOAN_NODE);
        }

        /// <summary>
        /// Returns the Channel value of each Titles row in read order, one entry per row;
        /// GetChannelData later runs one SweepData query per entry.
        /// </summary>
        private IEnumerable<int> GetSweepChannelStatements()
        {
            List<int> listOfChannels = new List<int>();
            SQLiteDataReader titleReader = ItsDatabaseConnection.GetReader(ItsDatabase, "SELECT * FROM Titles");
            while (titleReader.Read() && titleReader.HasRows)
            {
                int channel = Convert.ToInt32(titleReader["Channel"]);
                listOfChannels.Add(channel);
            }
            titleReader.Close();

            return listOfChannels.ToArray();
        }

        /// <summary>
        /// Reads every WifiData row into memory as WifiData objects. A SQLiteException, such as the
        /// one raised when the table is absent, is logged and yields an empty array, which
        /// TransferWifiData then skips. Only that exception type is caught here.
        /// </summary>
        private IEnumerable<WifiData> GetWifiDataStatements()
        {
            List<WifiData> listOfWifiStatements = new List<WifiData>();
            try
            {
                using (SQLiteDataReader wifiDataReader = ItsDatabaseConnection.GetReader(ItsDatabase, "SELECT * FROM WifiData"))
                {
                    while (wifiDataReader.Read() && wifiDataReader.HasRows)
                    {
                        string macAddressString = (string)wifiDataReader["MacAddress"];
                        string ssidString = (string)wifiDataReader["Ssid"];
                        string supportedRatesString = (string)wifiDataReader["SupportedRates"];
                        // Each column is cast straight to long or string, so it must hold an
                        // INTEGER or TEXT value; a NULL makes the cast throw.
                        long channel = (long)wifiDataReader["Channel"];
                        long epoch = (long)wifiDataReader["SignalStrength"];
                        long rssi = (long)wifiDataReader["Rssi"];
                        string encryptionString = (string)wifiDataReader["EncryptionString"];
                        string mode = (string)wifiDataReader["Mode"];
                        long timestampInSeconds = (long)wifiDataReader["ReceiveTimeStampInUtcSeconds"];

                        // The stored time counts whole seconds after 1970-01-01, so 86400 becomes
                        // 1970-01-02 00:00.
                        DateTime epochTime = new DateTime(1970, 1, 1).AddSeconds(timestampInSeconds);
                        byte[] macAddress = DatatypeConversion.StringToByteArray(macAddressString);
                        WifiData currentWifiStatement = new WifiData(epochTime, macAddress, ssidString, encryptionString, (uint)channel, (int)epoch, (uint)rssi, mode, supportedRatesString);
                        listOfWifiStatements.Add(currentWifiStatement);
                    }
                }
            }
            catch (SQLiteException sqlEx)
            {
                logger.Info("The wifi data table doesn't exist." + sqlEx.Message);
            }

            return listOfWifiStatements.ToArray();
        }

        /// <summary>
        /// Builds, for each channel in the input, an array of that channel's SweepData rows sorted
        /// by seconds and then nanoseconds. A channel listed twice in the input makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<int, SweepData[]> GetChannelData(IEnumerable<int> channelStatements)
        {
            Dictionary<int, SweepData[]> allChannelData = new Dictionary<int, SweepData[]>();

            foreach (int channel in channelStatements)
            {
                List<SweepData> currentChannelData = new List<SweepData>();

                string sweepDataPerChannelQuery = "SELECT EpochInSeconds, Nanoseconds, Data FROM SweepData WHERE Channel = " + channel + " ORDER BY EpochInSeconds, Nanoseconds ASC";
                using (SQLiteDataReader sweepDataPerChannelReader = ItsDatabaseConnection.GetReader(ItsDatabase, sweepDataPerChannelQuery))
                {
                    while (sweepDataPerChannelReader.Read() && sweepDataPerChannelReader.HasRows)
                    {
                        long sweepTimeInSeconds = Convert.ToInt64(sweepDataPerChannelReader["EpochInSeconds"]);

                        long sweepTimeInNanoseconds = Convert.ToInt64(sweepDataPerChannelReader["Nanoseconds"]);

                        string signalStrengths = sweepDataPerChannelReader["Data"].ToString();

                        // One tick is 100 ns, so the nanoseconds are divided by 100; 5 s and
                        // 2,500,000 ns give SweepData.Epoch plus 5.0025 s.
                        DateTime epoch = SweepData.Epoch + new TimeSpan(0, 0, 0, (int) sweepTimeInSeconds) + TimeSpan.FromTicks(sweepTimeInNanoseconds / 100);
                        // The Data column is read as text and turned into bytes by
                        // ModelUtilities.StringToByteArray.
                        SweepData dataSet = new SweepData(ModelUtilities.StringToByteArray(signalStrengths), epoch);
                        currentChannelData.Add(dataSet);
                    }
                }
                // A channel with no matching rows still gets an entry holding an empty array, and
                // TransferWiSpyData then runs zero batches for it.
                allChannelData.Add(channel, currentChannelData.ToArray());
            }

            return allChannelData;
        }

        /// <summary>
        /// Drops the WifiData source table and records the version that marks the Wifi move as
        /// done.
        /// </summary>
        private void CleanUpWifiData()
        {
            string cleanUpWifiData = "DROP TABLE IF EXISTS WifiData";
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, cleanUpWifiData);

            this.UpdateVersion(ModelUtilities.DATABASE_VERSION_WITH_WIFI_DATA);
        }

        private void InsertIntoChannel(SweepData[] sweepDataArray, int channel)
        {
            StringBuilder currentSweepInsertStatement = new StringBuilder();
            IList<SQLiteParameter> sweepDataParameters = new List<SQLiteParameter>();
            SQLiteParameter currentSignalStrengthParameter = new SQLiteParameter("@1signalStrength", System.Data.DbType.Binary, NUMBER_OF_CHANNELS) { Value = sweepDataArray[0].ToArray() };
            sweepDataParameters.Add(currentSignalStrengthParameter);
            SQLiteParameter currentChannelParameter = new SQLiteParameter("@1channel", System.Data.DbType.Int32) { Value = channel };
            sweepDataParameters.Add(currentChannelParameter);

            // Combines the sweep's seconds and milliseconds into one millisecond count for the
            // EPOCH column.
            long epochFirst = DatatypeConversion.GetMillisecondsSinceEpoch(sweepDataArray[0].ItsSecond, sweepDataArray[0].ItsMillisecond);

            currentSweepInsertStatement.Append("INSERT INTO Channel (CHANNEL, EPOCH, SIGNALSTRENGTHS) VALUES ");
            currentSweepInsertStatement.Append("(@1channel, " + epochFirst + ", @1signalStrength)");

            // Starts at 1 because row 0 was appended above with its own parameter names.
            for (int currentSweepDataCounter = 1; currentSweepDataCounter < sweepDataArray.Length; currentSweepDataCounter++)
            {
                SQLiteParameter currentSignalStrengthParameter1 = new SQLiteParameter("@signalStrength" + currentSweepDataCounter, System.Data.DbType.Binary, NUMBER_OF_CHANNELS) { Value = sweepDataArray[currentSweepDataCounter].ToArray() };
                sweepDataParameters.Add(currentSignalStrengthParameter1);

                long currentEpoch = DatatypeConversion.GetMillisecondsSinceEpoch(sweepDataArray[currentSweepDataCounter].ItsSecond, sweepDataArray[currentSweepDataCounter].ItsMillisecond);

                currentSweepInsertStatement.Append(",(@1channel, " + currentEpoch + ", @signalStrength" + currentSweepDataCounter + ")");
            }

            currentSweepInsertStatement.Append(";");

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, currentSweepInsertStatement.ToString(), sweepDataParameters);
        }

        /// <summary>
        /// Inserts one channel's sweeps in batches inside a single BEGIN/COMMIT, so all batches for
        /// that channel are committed together. The loop runs ceil(n/100) times; an empty array
        /// gives zero iterations, so InsertIntoChannel never receives an empty slice.
        /// </summary>
        private void TransferWiSpyData(SweepData[] channelArray, int channel)
        {
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "BEGIN");

            float dataSetsThreshold = 0.0f;

            for (int leftOffPosition = 0; leftOffPosition < Math.Ceiling(channelArray.Count() / (float) NUMBER_OF_SWEEP_SETS_TO_INSERT); leftOffPosition++)
            {
                this.InsertIntoChannel(channelArray.Skip(leftOffPosition * NUMBER_OF_SWEEP_SETS_TO_INSERT).Take(NUMBER_OF_SWEEP_SETS_TO_INSERT).ToArray(), channel);

                // Fraction of rows inserted before this batch, so the first batch reports 0. With
                // 250 sweeps the values are 0, 0.4 and 0.8: 0 does not reach the 0.01 step, 0.4
                // raises "40" and 0.8 raises "80".
                float currentPercentage = (leftOffPosition * NUMBER_OF_SWEEP_SETS_TO_INSERT) / (float)channelArray.Count();

                // Distance from the fraction last reported; an event fires only once this reaches
                // one percent, which keeps events to about one per percent.
                double thresholdWithOnePercentOffset = currentPercentage - dataSetsThreshold;
                if (thresholdWithOnePercentOffset >= UPGRADING_WISPY_THRESHOLD)
                {
                    DatabaseStateChangeEvent.Raise(this, new DatabaseStateEventArgs(Math.Floor(currentPercentage * 100f).ToString(), DatabaseStateEventArgs.DatabaseActivity.UpgradingWiSpy, DatabaseStateEventArgs.DatabaseActivityState.InProgress));
                    dataSetsThreshold = currentPercentage;
                }
            }

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "COMMIT");
        }

        /// <summary>
        /// Uses the same batching as TransferWiSpyData for Wifi rows, but a null or empty input
        /// returns before BEGIN, so no transaction is opened.
        /// </summary>
        private void TransferWifiData(IEnumerable<WifiData> wifiDataArray)
        {
            if (wifiDataArray == null || wifiDataArray.Count() == 0) return;

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "BEGIN");

            float wifiDataThreshold = 0.0f;

            // Count() is evaluated on each loop test and in the percentage; the input built by
            // GetWifiDataStatements is an array, so this reads its length.
            for (int leftOffPosition = 0; leftOffPosition < Math.Ceiling(wifiDataArray.Count() / (float) NUMBER_OF_WIFI_DATA_TO_INSERT); leftOffPosition++)
            {
                // Skip and Take select the rows of batch leftOffPosition; batch 2, for example,
                // covers rows 200 to 299.
                this.InsertIntoWifi(wifiDataArray.Skip(leftOffPosition * NUMBER_OF_WIFI_DATA_TO_INSERT).Take(NUMBER_OF_WIFI_DATA_TO_INSERT).ToArray());

                float currentPercentage = (leftOffPosition * NUMBER_OF_WIFI_DATA_TO_INSERT) / (float)wifiDataArray.Count();

                double thresholdWithOnePercentOffset = currentPercentage - wifiDataThreshold;
                if (thresholdWithOnePercentOffset >= UPGRADING_WIFI_THRESHOLD)
                {
                    DatabaseStateChangeEvent.Raise(this, new DatabaseStateEventArgs(Math.Floor(currentPercentage * 100f).ToString(), DatabaseStateEventArgs.DatabaseActivity.UpgradingWifi, DatabaseStateEventArgs.DatabaseActivityState.InProgress));
                    wifiDataThreshold = currentPercentage;
                }
            }

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "COMMIT");
        }

        private void InsertIntoWifi(WifiData[] wifiDataArray)
        {
            //Start insert statement
            StringBuilder currentWifiDataInsertStatement = new StringBuilder();
            IList<SQLiteParameter> wifiDataParameters = new List<SQLiteParameter>();
            SQLiteParameter current1ssidParameter = new SQLiteParameter("@1ssid", System.Data.DbType.String) { Value = wifiDataArray[0].ItsSsid };
            wifiDataParameters.Add(current1ssidParameter);
            SQLiteParameter current1privacyParameter = new SQLiteParameter("@1privacy", System.Data.DbType.String) { Value = wifiDataArray[0].ItsPrivacyString };
            wifiDataParameters.Add(current1privacyParameter);
            SQLiteParameter current1macaddressParameter = new SQLiteParameter("@1macaddress", System.Data.DbType.String) { Value = ModelUtilities.ByteArrayToString(wifiDataArray[0].ItsMacAddress.Bytes) };
            wifiDataParameters.Add(current1macaddressParameter);
            SQLiteParameter current1supportedRatesParameter = new SQLiteParameter("@1supportedRates", System.Data.DbType.String) { Value = wifiDataArray[0].ItsSupportedRates };
            wifiDataParameters.Add(current1supportedRatesParameter);
            SQLiteParameter current1modeParameter = new SQLiteParameter("@1mode", System.Data.DbType.String) { Value = wifiDataArray[0].ItsMode };
            wifiDataParameters.Add(current1modeParameter);

            long millisecondsSinceEpochFor0 = DatatypeConversion.GetMillisecondsSinceEpoch(wifiDataArray[0].ItsTimestamp);

            currentWifiDataInsertStatement.Append("INSERT INTO WiFi (CHANNEL, RSSI, SIGNALQUALITY, TIMESTAMP, SSID, PRIVACY, MACADDRESS, SUPPORTEDRATES, MODE) VALUES ");
            currentWifiDataInsertStatement.Append("(" + wifiDataArray[0].ItsChannel + ", " + wifiDataArray[0].ItsRssi + ", " + wifiDataArray[0].ItsSignalQuality + ", " + millisecondsSinceEpochFor0 + ", @1ssid, @1privacy, @1macaddress, @1supportedRates, @1mode)");

            //Rest of the statements
            for (int currentWifiDataCounter = 1; currentWifiDataCounter < wifiDataArray.Length; currentWifiDataCounter++)
            {
                SQLiteParameter currentSsidParameter = new SQLiteParameter("@ssid" + currentWifiDataCounter, System.Data.DbType.String) { Value = wifiDataArray[currentWifiDataCounter].ItsSsid };
                wifiDataParameters.Add(currentSsidParameter);
                SQLiteParameter currentPrivacyParameter = new SQLiteParameter("@privacy" + currentWifiDataCounter, System.Data.DbType.String) { Value = wifiDataArray[currentWifiDataCounter].ItsPrivacyString };
                wifiDataParameters.Add(currentPrivacyParameter);
                SQLiteParameter currentMacaddressParameter = new SQLiteParameter("@macaddress" + currentWifiDataCounter, System.Data.DbType.String) { Value = ModelUtilities.ByteArrayToString(wifiDataArray[currentWifiDataCounter].ItsMacAddress.Bytes) };
                wifiDataParameters.Add(currentMacaddressParameter);
                SQLiteParameter currentSupportedRatesParameter = new SQLiteParameter("@supportedRates" + currentWifiDataCounter, System.Data.DbType.String) { Value = wifiDataArray[currentWifiDataCounter].ItsSupportedRates };
                wifiDataParameters.Add(currentSupportedRatesParameter);
                SQLiteParameter currentModeParameter = new SQLiteParameter("@mode" + currentWifiDataCounter, System.Data.DbType.String) { Value = wifiDataArray[currentWifiDataCounter].ItsMode };
                wifiDataParameters.Add(currentModeParameter);

                long currentMillisecondsSinceEpoch = DatatypeConversion.GetMillisecondsSinceEpoch(wifiDataArray[currentWifiDataCounter].ItsTimestamp);

                // AppendLine only adds a newline after each row, which SQLite treats as whitespace
                // between the values.
                currentWifiDataInsertStatement.AppendLine(",(" + wifiDataArray[currentWifiDataCounter].ItsChannel + ", " + wifiDataArray[currentWifiDataCounter].ItsRssi + ", " + wifiDataArray[currentWifiDataCounter].ItsSignalQuality + ", " + currentMillisecondsSinceEpoch + ", @ssid" + currentWifiDataCounter + ", @privacy" + currentWifiDataCounter + ", @macaddress" + currentWifiDataCounter + ", @supportedRates" + currentWifiDataCounter + ", @mode" + currentWifiDataCounter + ")");
            }

            currentWifiDataInsertStatement.Append(";");

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, currentWifiDataInsertStatement.ToString(), wifiDataParameters);
        }

        private void ConvertDDToDDDDandDDDC()
        {
            StringBuilder recordedDataWithHourAndMilliseconds = new StringBuilder("DELETE FROM RecordedData;");
            IList<SQLiteParameter> recordedDataParameters = new List<SQLiteParameter>();
            int recordedDataCounter = 0;

            SQLiteDataReader recordedDataDDReader = ItsDatabaseConnection.GetReader(ItsDatabase, "SELECT * FROM RecordedData");
            try
            {
                // Nothing is written while this loop runs, so the DELETE at the head of the script
                // cannot take effect before every row has been read.
                while (recordedDataDDReader.Read() && recordedDataDDReader.HasRows)
                {
                    SQLiteParameter ssidParameter = new SQLiteParameter("@ssid" + recordedDataCounter, System.Data.DbType.String) { Value = recordedDataDDReader["Ssid"].ToString() };
                    recordedDataParameters.Add(ssidParameter);

                    // Values are written inline. AmplitudeOffset and AmplitudeReferenceLevel are
                    // formatted with the invariant culture, so 1.5 is written as 1.5 and not 1,5,
                    // which would split one value in two inside VALUES.
                    recordedDataWithHourAndMilliseconds
                        .Append("INSERT INTO ")
                        .Append("RecordedData")
                        .Append(" (Channel, CurrentTimeStamp, WifiTime, YamaTime, Ssid, Rssi, AmplitudeOffset, AmplitudeReferenceLevel, FoundWhere) VALUES (")
                        .Append(Convert.ToInt32(recordedDataDDReader["Channel"]))
                        .Append(", ")
                        .Append(recordedDataDDReader["CurrentTimeStamp"].ToString())
                        .Append(", ")
                        .Append(Convert.ToInt64(recordedDataDDReader["WifiTime"]) * 1000L)
                        .Append(", ")
                        .Append(Convert.ToInt32(recordedDataDDReader["YamaTime"]))
                        .Append(",")
                        .Append("@ssid" + recordedDataCounter)
                        .Append(",")
                        .Append(Convert.ToInt32(recordedDataDDReader["Rssi"]))
                        .Append(",")
                        .Append(Convert.ToDouble(recordedDataDDReader["AmplitudeOffset"]).ToString(CultureInfo.InvariantCulture))
                        .Append(",")
                        .Append(Convert.ToDouble(recordedDataDDReader["AmplitudeReferenceLevel"]).ToString(CultureInfo.InvariantCulture))
                        .Append(",")
                        .Append(Convert.ToInt32(recordedDataDDReader["FoundWhere"]))
                        .Append(");");

                    recordedDataCounter++;
                }
            }
            finally
            {
                // Disposing here, before the script runs, ends the read even if a conversion above
                // throws.
                if (recordedDataDDReader != null) recordedDataDDReader.Dispose();
            }

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, recordedDataWithHourAndMilliseconds.ToString(), recordedDataParameters);
            this.UpdateVersion(ModelUtilities.DATABASE_VERSION_WITH_SSID_AS_STRING);
        }

        /// <summary>
        /// Gives the same query and result as GetSweepChannelStatements, the Channel value of each
        /// Titles row, which AttemptRecovery uses to rebuild Channel.
        /// </summary>
        private IEnumerable<int> GetChannelSpecificsStatements()
        {
            List<int> listOfChannels = new List<int>();
            SQLiteDataReader titleReader = ItsDatabaseConnection.GetReader(ItsDatabase, "SELECT * FROM Titles");
            while (titleReader.Read() && titleReader.HasRows)
            {
                int channel = Convert.ToInt32(titleReader["Channel"]);
                listOfChannels.Add(channel);
            }
            titleReader.Close();

            return listOfChannels.ToArray();
        }

        /// <summary>
        /// Adds the Channel column to SweepData. A SQLiteException, such as SQLite raises when the
        /// column already exists, is logged and ignored, so the step can also run on a database
        /// that already has the column.
        /// </summary>
        private void UpdateSweepDataTable()
        {
            try
            {
            string updateSweepDataTable = "ALTER TABLE SweepData ADD COLUMN Channel INTEGER;";
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, updateSweepDataTable);
}
            catch (SQLiteException sqlEx)
            {
                logger.Info("SQLite exception occured during upgrade: " + sqlEx.Message);
            }
        }

        /// <summary>
        /// The correlated subquery gives each SweepData row the Channel of the Titles row whose
        /// Epoch equals its Sweep value. A row with no match gets NULL, and it then matches no
        /// per-channel query in GetChannelData.
        /// </summary>
        private void UpdateSweepDataWithChannel()
        {
            string updateSweepDataWithChannel = "UPDATE SweepData SET Channel = (SELECT Channel FROM Titles WHERE Sweep = Titles.Epoch);";
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, updateSweepDataWithChannel);
        }

        /// <summary>
        /// The column must exist before it is filled, and both must finish before GetChannelData
        /// filters by Channel; the version is written only after both.
        /// </summary>
        private void ConvertSweepDataToByteArrays()
        {
            this.UpdateSweepDataTable();

            this.UpdateSweepDataWithChannel();

            this.UpdateVersion(ModelUtilities.DATABASE_VERSION_WITH_CHANNELS_AND_SWEEP_DATA);
        }

        #endregion
    }
}
