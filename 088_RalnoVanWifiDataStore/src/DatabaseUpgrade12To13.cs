/*
 * Upgrades a SQLite WiFi data store from schema 12 to 13 by running a fixed sequence of steps
 * against one connection. Upgrade first creates and drops tables, then loads a BSSID-to-profile
 * map, rewrites each BSSID row as a network row, and records the new network id for each parsed
 * network. A later pass matches measurement rows against those recorded networks to find their
 * network ids, and the last two steps copy row data and run a closing statement. The two
 * dictionaries are the shared state between steps, so the call order inside Upgrade must stay as
 * written.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WifiDataStore
{
    public partial class DatabaseUpgrade12To13 : AbstractDatabaseUpgrade
    {
        #region private fields

        /// <summary>
        /// Chosen by the caller's versionIs11 flag; it selects which time column is read and
        /// whether timestamps are rescaled in UpgradeToNewTables.
        /// </summary>
        private readonly bool mMinorVersionSpectrum;
        private readonly string mDatabase;
        /// <summary>
        /// Filled with an as-cast, so it is null when the supplied connection is not a
        /// SqliteConnection.
        /// </summary>
        private readonly SqliteConnection mDbConnection;
        /// <summary>
        /// Written by UpgradeBssids and read by GetNetworkId; it maps each parsed network to the id
        /// returned when its row was written.
        /// </summary>
        private readonly Dictionary<IRawNetworkData, long> mRawNetworkDataBssidId;
        /// <summary>
        /// Filled once by LoadBssidProfiles and read by UpgradeBssids to decide which BSSID rows
        /// are carried over.
        /// </summary>
        private readonly Dictionary<IMacAddress, int> mBssidProfiles;

        #endregion

        #region constructor

        public DatabaseUpgrade12To13(string database, IDataStoreConnection dbConnection, bool versionIs11)
        {
            mMinorVersionSpectrum = versionIs11;
            mDatabase = database;
            mDbConnection = dbConnection as SqliteConnection;
            mBssidProfiles = new Dictionary<IMacAddress, int>();
            mRawNetworkDataBssidId = new Dictionary<IRawNetworkData, long>();
        }

        #endregion

        #region override methods

        /// <summary>
        /// The new version text is joined directly into the SQL string, not passed as a parameter.
        /// </summary>
        public override void UpdateVersion(string newVersion)
        {
            string sqlupdate = StringResources.GetString(29592) + newVersion + StringResources.GetString(29464);
            SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, sqlupdate, null);
        }

        public override void Upgrade()
        {
            // Each step depends on state left by the previous one: profiles must be loaded before
            // UpgradeBssids, which must fill the network-id map before UpgradeToNewTables reads
            // it.
            try
            {
                AddTables();
                LoadBssidProfiles();
                UpgradeBssids();
                UpgradeToNewTables();
                MigrateRowData();
                ExecuteFinalStatement();
            }
            catch (SQLiteException)
            {
                // Earlier steps commit their own transactions, so this rollback targets whatever
                // transaction is open when the exception is thrown; the exception is then rethrown
                // to the caller.
                SqlHelpers.RollbackTransaction(mDbConnection, mDatabase);
                throw;
            }
        }

        protected override string GetDataStoreVersion()
        {
            return (string)SqlHelpers.ExecuteScalar(mDbConnection, mDatabase,
                StringResources.GetString(23056) + StringResources.GetString(22966), null);
        }

        #endregion

        #region private methods

        private void AddTables()
        {
            // Only the first statement and the drop are grouped in a transaction; the statement
            // after the commit runs on its own.
            SqlHelpers.BeginTransaction(mDbConnection, mDatabase);
            SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, StringResources.GetString(29415), null);
            DropTable(StringResources.GetString(29423));
            SqlHelpers.CommitTransaction(mDbConnection, mDatabase);
            SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, StringResources.GetString(29388), null);
        }

        private void UpgradeToNewTables()
        {
            StringBuilder sqlselect = new StringBuilder();
            // The time column name depends on which minor version the store came from.
            string timeColumn = mMinorVersionSpectrum ? StringResources.GetString(30309) : StringResources.GetString(30549);

            sqlselect.Append(StringResources.GetString(31326));
            sqlselect.Append(timeColumn);
            sqlselect.Append(StringResources.GetString(31147));

            StringBuilder sqlupdate = new StringBuilder();
            sqlupdate.Append(StringResources.GetString(31167));
            sqlupdate.Append(StringResources.GetString(31209));

            SqlHelpers.BeginTransaction(mDbConnection, mDatabase);
            DbDataReader reader = SqlHelpers.ExecuteReader(mDbConnection, mDatabase, sqlselect.ToString(), null);
            // Each row becomes a network so that its network id can be looked up; rows with no
            // match are skipped and write nothing.
            while (reader.Read())
            {
                IMacAddress bssid = SafeFactory.CreateSafeNonNullMacAddress(reader[StringResources.GetString(31064)].ToString());
                IRawNetworkData newNetwork = GetSafeRawNetworkData(bssid, reader);
                long? nid;
                if (!GetNetworkId(newNetwork, out nid))
                    continue;

                long dateTime = Convert.ToInt64(reader[timeColumn], CultureInfo.InvariantCulture);
                // Timestamps from that minor version are multiplied by a stored factor so they
                // share the other version's scale.
                if (mMinorVersionSpectrum)
                    dateTime *= ConstantStore.IntAt(0);

                List<DbParameter> param = new List<DbParameter>
                {
                    DbFactory.CreateDbParameter(StringResources.GetString(31068), nid),
                    DbFactory.CreateDbParameter(StringResources.GetString(31018), reader[StringResources.GetString(31020)]),
                    DbFactory.CreateDbParameter(StringResources.GetString(31009), reader[StringResources.GetString(31004)]),
                    DbFactory.CreateDbParameter(StringResources.GetString(30966), dateTime)
                };

                SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, sqlupdate.ToString(), param);
            };

            SqlHelpers.CommitTransaction(mDbConnection, mDatabase);
        }

        /// <summary>
        /// Scans the map linearly rather than hashing, because a match is defined field by field.
        /// On a miss nid is still set to 0, and callers must check the return value.
        /// </summary>
        private bool GetNetworkId(IRawNetworkData network, out long? nid)
        {
            bool inDictionary = false;
            nid = 0;
            foreach (var entry in mRawNetworkDataBssidId)
            {
                IRawNetworkData key = entry.Key;
                PhyTypeSettings networkSettings = network.phySettings;
                PhyTypeSettings keySettings = key.phySettings;
                // RSSI lists match when their counts are equal and every value of one occurs in
                // the other. For example, [1, 1, 2] and [1, 2, 2] both have three values, each
                // found in the other list, so they count as equal.
                if (network.bssid.Equals(key.bssid) &&
                    network.ssid.Equals(key.ssid) &&
                    network.authEncryption.Equals(key.authEncryption) &&
                    networkSettings.ChannelCenterFrequency == keySettings.ChannelCenterFrequency &&
                    networkSettings.PhyType.Equals(keySettings.PhyType) &&
                    networkSettings.RssiValues.Count == keySettings.RssiValues.Count &&
                    !networkSettings.RssiValues.Any(t => !keySettings.RssiValues.Contains(t)))
                {
                    inDictionary = true;
                    nid = entry.Value;
                    break;
                }
            }
            return inDictionary;
        }

        private void UpgradeBssids()
        {
            StringBuilder sqlupdate = new StringBuilder();
            sqlupdate.Append(StringResources.GetString(30720));
            sqlupdate.Append(StringResources.GetString(32519));
            sqlupdate.Append(StringResources.GetString(32591));

            // The select and all parameterised writes run inside one transaction that is committed
            // after the loop.
            SqlHelpers.BeginTransaction(mDbConnection, mDatabase);
            DbDataReader reader = SqlHelpers.ExecuteReader(mDbConnection, mDatabase, StringResources.GetString(32365), null);
            while (reader.Read())
            {
                IMacAddress bssid = SafeFactory.CreateSafeNonNullMacAddress(reader[StringResources.GetString(32264)].ToString());

                int profileId;
                // BSSIDs without a loaded profile are skipped and never added to the network-id
                // map, so UpgradeToNewTables later skips their rows as well.
                if (!mBssidProfiles.TryGetValue(bssid, out profileId))
                    continue;

                IRawNetworkData newNetwork = GetSafeRawNetworkData(bssid, reader);

                // The combined auth/encryption string is split back into two enum values, which
                // are stored as separate parameters.
                WlanEncryption encryption = AuthEncryptionConverter.GetEncryption(newNetwork.authEncryption);
                WlanAuthentication authentication = AuthEncryptionConverter.GetAuthentication(newNetwork.authEncryption);

                List<DbParameter> param = new List<DbParameter>
                {
                    DbFactory.CreateDbParameter(StringResources.GetString(32224), profileId),
                    DbFactory.CreateDbParameter(StringResources.GetString(32161), newNetwork.ssid),
                    DbFactory.CreateDbParameter(StringResources.GetString(32156), newNetwork.phySettings.ChannelCenterFrequency),
                    DbFactory.CreateDbParameter(StringResources.GetString(32149), newNetwork.phySettings.PhyType),
                    DbFactory.CreateDbParameter(StringResources.GetString(31895), reader[StringResources.GetString(25120)]),
                    DbFactory.CreateDbParameter(StringResources.GetString(25136), encryption),
                    DbFactory.CreateDbParameter(StringResources.GetString(25100), authentication),
                    DbFactory.CreateDbParameter(StringResources.GetString(25072), 1)
                };

                // The scalar result of the statement is taken as the new network id and converted
                // with invariant culture.
                long nid = Convert.ToInt64(SqlHelpers.ExecuteScalar(mDbConnection, mDatabase, sqlupdate.ToString(), param),
                                           CultureInfo.InvariantCulture);

                // Dictionary.Add throws if an equal key is already present, which aborts the step
                // and triggers the rollback in Upgrade.
                mRawNetworkDataBssidId.Add(newNetwork, nid);
            };
            SqlHelpers.CommitTransaction(mDbConnection, mDatabase);
        }

        /// <summary>
        /// Builds a network from the current reader row without moving the reader; column values
        /// that are missing or malformed make the Convert and Parse calls throw.
        /// </summary>
        private IRawNetworkData GetSafeRawNetworkData(IMacAddress bssid, DbDataReader reader)
        {
            string ssid = reader[StringResources.GetString(24893)].ToString();

            // Convert.ToUInt32 throws for negative, fractional text or DBNull values rather than
            // clamping them.
            uint channelCenterFrequency = Convert.ToUInt32(reader[StringResources.GetString(24779)], CultureInfo.InvariantCulture);
            // The phy type list is derived from the largest number in a comma-separated column,
            // see GetPhyTypes.
            List<WlanPhyType> phyTypeList = GetPhyTypes(reader[StringResources.GetString(24803)].ToString());

            PhyTypeSettings phyType = new PhyTypeSettings();
            phyType.ChannelCenterFrequency = channelCenterFrequency;
            phyType.ItsSupportedPhyTypes = phyTypeList;

            RawNetworkData rawNetworkData = new RawNetworkData(0, 0, false);
            rawNetworkData.bssid = bssid;
            rawNetworkData.ssid = ssid;
            rawNetworkData.phySettings = phyType;

            // Each comma-separated piece is parsed as a double with invariant culture, so "2.5"
            // parses the same under any locale, while an empty piece throws FormatException.
            List<string> sequence = reader[StringResources.GetString(24803)].ToString().Split(',').ToList();
            rawNetworkData.phySettings.RssiValues = sequence.ConvertAll(obj => double.Parse(obj, CultureInfo.InvariantCulture));

            // The stored auth/encryption text is mapped to the combined form through
            // GetAuthEncryption.
            rawNetworkData.authEncryption = GetAuthEncryption(reader[StringResources.GetString(24716)].ToString());
            return rawNetworkData;
        }

        /// <summary>
        /// Runs outside any transaction and only reads. A BSSID that compares equal to one already
        /// loaded makes Dictionary.Add throw.
        /// </summary>
        private void LoadBssidProfiles()
        {
            string sqlselect = StringResources.GetString(20727);
            DbDataReader reader = SqlHelpers.ExecuteReader(mDbConnection, mDatabase, sqlselect, null);
            while (reader.Read())
            {
                IMacAddress bssid = SafeFactory.CreateSafeNonNullMacAddress(reader[StringResources.GetString(20663)].ToString());
                int profileId = Convert.ToInt32(reader[StringResources.GetString(20628)], CultureInfo.InvariantCulture);
                mBssidProfiles.Add(bssid, profileId);
            }
        }

        /// <summary>
        /// Copies two values from every selected row into a parameterised update, all within one
        /// transaction.
        /// </summary>
        private void MigrateRowData()
        {
            string sqlselect = StringResources.GetString(20574);
            string sqlupdate = StringResources.GetString(20491);

            SqlHelpers.BeginTransaction(mDbConnection, mDatabase);
            DbDataReader reader = SqlHelpers.ExecuteReader(mDbConnection, mDatabase, sqlselect, null);
            while (reader.Read())
            {
                List<DbParameter> param = new List<DbParameter>
                {
                    DbFactory.CreateDbParameter(StringResources.GetString(22458), reader[StringResources.GetString(22448)]),
                    DbFactory.CreateDbParameter(StringResources.GetString(22452), reader[StringResources.GetString(22414)])
                };

                SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, sqlupdate, param);
            }
            SqlHelpers.CommitTransaction(mDbConnection, mDatabase);
        }

        private string GetFinalStatement()
        {
            return StringResources.GetString(22393);
        }

        /// <summary>
        /// The closing statement runs in its own transaction after all data has been migrated.
        /// </summary>
        private void ExecuteFinalStatement()
        {
            SqlHelpers.BeginTransaction(mDbConnection, mDatabase);
            SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, GetFinalStatement(), null);
            SqlHelpers.CommitTransaction(mDbConnection, mDatabase);
        }

        #region Parsing methods

        /// <summary>
        /// Maps each recognised legacy text value to a fixed encryption and authentication pair,
        /// then combines them. Several legacy values can share one pair, and any unrecognised text,
        /// including an empty string, falls through to the last default pair.
        /// </summary>
        private string GetAuthEncryption(string authenticationEncryption)
        {
            WlanAuthentication authentication;
            WlanEncryption encryption;

            if (authenticationEncryption == StringResources.GetString(24677) ||
                authenticationEncryption == StringResources.GetString(24702) ||
                authenticationEncryption == StringResources.GetString(27790))
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(2);
                authentication = (WlanAuthentication)ConstantStore.IntAt(2);
            }
            else if (authenticationEncryption == StringResources.GetString(21361) ||
                     authenticationEncryption == StringResources.GetString(21077))
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(16);
                authentication = (WlanAuthentication)ConstantStore.IntAt(16);
            }
            else if (authenticationEncryption == StringResources.GetString(27780) ||
                     authenticationEncryption == StringResources.GetString(27752))
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(4);
                authentication = (WlanAuthentication)ConstantStore.IntAt(17);
            }
            else if (authenticationEncryption == StringResources.GetString(21031))
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(13);
                authentication = (WlanAuthentication)ConstantStore.IntAt(4);
            }
            else if (authenticationEncryption == StringResources.GetString(27794) ||
                     authenticationEncryption == StringResources.GetString(27750) ||
                     authenticationEncryption == StringResources.GetString(20886))
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(13);
                authentication = (WlanAuthentication)ConstantStore.IntAt(17);
            }
            else if (authenticationEncryption == StringResources.GetString(21145) ||
                     authenticationEncryption == StringResources.GetString(20925))
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(4);
                authentication = (WlanAuthentication)ConstantStore.IntAt(4);
            }
            else
            {
                encryption = (WlanEncryption)ConstantStore.IntAt(1);
                authentication = (WlanAuthentication)ConstantStore.IntAt(1);
            }

            return AuthEncryptionConverter.Combine(authentication, encryption);
        }

        private List<WlanPhyType> GetPhyTypes(string oldPhyTypes)
        {
            var phyTypeList = new List<WlanPhyType>();

            // Split always yields at least one piece, so Max has input; an empty or non-numeric
            // piece makes float.Parse throw.
            var split = oldPhyTypes.Split(',').ToList();
            var frequency = split.ConvertAll(obj => float.Parse(obj, CultureInfo.InvariantCulture)).Max();

            // The largest value picks exactly one phy type: at or below the first threshold gives
            // one type, above the second threshold another, and anything in between the third.
            if (frequency <= ConstantStore.FloatAt(0))
                phyTypeList.Add((WlanPhyType)ConstantStore.IntAt(16));
            else
                phyTypeList.Add((WlanPhyType)(frequency > ConstantStore.FloatAt(1) ? ConstantStore.IntAt(18) : ConstantStore.IntAt(17)));

            return phyTypeList;
        }

        #endregion

        #endregion
    }
}
