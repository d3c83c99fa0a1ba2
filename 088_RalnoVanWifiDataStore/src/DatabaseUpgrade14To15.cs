/*
 * Reads every ChanalyzerAccessPoints row into memory as ChanalyzerAccessPoint objects and writes
 * them back with settings re-derived from their stored information elements where those parse
 * well. All of this happens inside one transaction on the named database. When at least one row
 * was read, the Networks table is dropped, the rows are inserted again and a CenterChan column is
 * added to Tests. The stored version then moves forward and the transaction commits. Any exception
 * rolls back and is rethrown, so a failed run leaves both the data and the version as they were.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.Local.Wifi;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.ExtensionMethods;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// Both fields are set once in the constructor. Every statement goes through this
        /// connection with this database name, so all the steps share one transaction.
        /// </summary>
        readonly string _database;
        readonly IDataStoreConnection _dbConnection;

        public DatabaseUpgrade14To15(string database, IDataStoreConnection dbConnection)
        {
            _database = database;
            _dbConnection = dbConnection;
        }

        /// <summary>
        /// Writes newVersion into the MetaData row keyed DataStoreVersion, with the value bound as
        /// a parameter.
        /// </summary>
        public override void UpdateVersion(string newVersion)
        {
            string sql = "UPDATE MetaData SET Value = @VERSION WHERE Key = 'DataStoreVersion';";
            var parameters = new List<SQLiteParameter>();
            parameters.Add(DataStoreExtensionMethods.AddParameter("VERSION", newVersion));
            _dbConnection.ExecuteSqlStatement(_database, sql, parameters);
        }

        /// <summary>
        /// Catches every exception type, not only SQL errors, so a parse failure inside
        /// GetChansFromDB also triggers the rollback.
        /// </summary>
        public override void Upgrade()
        {
            try
            {
                // The transaction opens before the read, so the read, the inserts and the schema
                // changes all commit or roll back together.
                _dbConnection.BeginTransaction(_database);
                // copy ChanalyzerAccessPoints to memory
                List<ChanalyzerAccessPoint> chansInMemory = GetChansFromDB();

                // The Networks drop, import and CenterChan column only happen when at least one
                // record was read; an empty table still moves the version forward.
                if (chansInMemory != null && chansInMemory.Count > 0)
                {
                    CreateNetworksTable();

                    // import chans into tables
                    ImportChanalyzerAccessPoints(chansInMemory);

                    // Add channel center column to table
                    CreateAndImportCenterChanColumn();
                }

                UpdateDataStoreVersion(ToStoreVersion);
                _dbConnection.CommitTransaction(_database);
            }
            catch (Exception)
            {
                _dbConnection.RollbackTransaction(_database);
                throw;
            }
        }

        /// <summary>
        /// SQLite rejects adding a NOT NULL column without a non-null default, so default 0 is what
        /// lets the ALTER succeed. Existing Tests rows get CenterChan 0.
        /// </summary>
        private void CreateAndImportCenterChanColumn()
        {
            _dbConnection.ExecuteSqlStatement(_database, @"ALTER TABLE Tests ADD COLUMN CenterChan INTEGER NOT NULL default 0", null);
        }

        protected override string GetDataStoreVersion()
        {
            // Returns the Value of the DataStoreVersion key, cast to string.
            return (string)_dbConnection.ExecuteScalar(_database, string.Format("SELECT Value FROM MetaData WHERE Key = '{0}';", "DataStoreVersion"), null);
        }
        
        /// <summary>
        /// Builds one ChanalyzerAccessPoint per table row and returns the list, which is empty
        /// rather than null when the table has no rows.
        /// </summary>
        private List<ChanalyzerAccessPoint> GetChansFromDB()
        {
            List<ChanalyzerAccessPoint> chans = new List<ChanalyzerAccessPoint>();
            string sql = @"SELECT * FROM ChanalyzerAccessPoints";
            _dbConnection.ExecuteSqlStatement(_database, sql, null);
            // Rows are read while holding the object that DatabaseLock.LockDatabase returns for
            // this connection.
            lock (DatabaseLock.LockDatabase(_dbConnection))
            {
                try
                {
                    using (var reader = _dbConnection.ExecuteReader(_database, sql, null))
                    {
                        // On an empty table HasRows is false, so the loop never runs and an empty
                        // list comes back.
                        while (reader.HasRows && reader.Read())
                        {
                            var settings = new PhyTypeSettings();
                            // Channel holds a comma-separated list, for example "36,40" becomes
                            // 36.0 and 40.0; an empty or non-numeric part raises FormatException
                            // and the upgrade fails.
                            var chanStrings = reader["Channel"].ToString().Split(new[] { ',' }).ToList();
                            settings.SetChannels(chanStrings.ConvertAll(s => Convert.ToDouble(s, CultureInfo.InvariantCulture)));
                            settings.SetBand(Convert.ToUInt32(reader["Band"], CultureInfo.InvariantCulture));
                            settings.SetSupportedPhyType((WlanPhyType)Convert.ToInt32(reader["PhyType"], CultureInfo.InvariantCulture));
                            // Width support starts at 20 MHz and changes only when
                            // SupportedChannelWidth is greater than 1.
                            settings.SetChannelWidthSupport(ChannelWidthSupport.Width20MHz);

                            int supportedChannelWidth = Convert.ToInt32(reader["SupportedChannelWidth"], CultureInfo.InvariantCulture);
                            var twt = reader["IsTWT"];
                            // A null IsTWT counts as false, and any value other than 1 is also
                            // false.
                            bool isTwt = !(twt is DBNull) && Convert.ToInt32(twt, CultureInfo.InvariantCulture) == 1;
                            // For example, SupportedChannelWidth 2 with IsTWT 1 sets Width40MHz,
                            // then sets the width value to Width40MHz plus WidthTWT. With IsTWT 0
                            // it adds Width80MHz instead. A value of 0 or 1 keeps Width20MHz.
                            if (supportedChannelWidth > 1)
                            {
                                settings.SetChannelWidthSupport(ChannelWidthSupport.Width40MHz);
                                settings.SetChannelWidthSupport(true);
                                settings.SetChannelWidthSupport(settings.GetChannelWidthSupport() +
                                                                (isTwt
                                                                    ? (uint)ChannelWidthSupport.WidthTWT
                                                                    : (uint)ChannelWidthSupport.Width80MHz));
                            }

                            var ie = reader["InformationElements"];
                            // A null column becomes an empty array so the byte[] cast below
                            // succeeds. The import step then sees length 0 and skips parsing.
                            if (ie is DBNull)
                                ie = new byte[]{};

                            var ssid = reader["SSID"].ToString();

                            // Only the SSID, the settings and the information elements come from
                            // the row. The timestamp uses the current time and tick count, and the
                            // remaining arguments are fixed values.
                            var network = new RawNetworkData(DateTime.Now, TimeSpan.FromMilliseconds(Environment.TickCount), ssid, "", 0,
                                0, NetworkType.Infrastructure, settings, (byte[])ie, 0, false);

                            // Enum.Parse accepts a member name or a numeric string. An unknown
                            // text throws ArgumentException, which none of the catches below log,
                            // but Upgrade still rolls back.
                            var encryption = (WlanEncryption)Enum.Parse(typeof(WlanEncryption), reader["Encryption"].ToString());
                            var authentication = (WlanAuthentication)Enum.Parse(typeof(WlanAuthentication), reader["Authentication"].ToString());
                            network.SetSecurity(new NetworkSecurity(authentication, encryption));

                            // Frequency is converted to int, so a value outside the int range
                            // raises OverflowException, which is logged and rethrown.
                            var chan = new ChanalyzerAccessPoint(Convert.ToInt32(reader["Frequency"], CultureInfo.InvariantCulture), network);
                            chans.Add(chan);
                        }
                        reader.Close();
                    }
                    // Any caught failure below is logged and rethrown, so Upgrade rolls back and
                    // leaves the version unchanged.
                    return chans;
                }
                catch (FormatException fe)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", fe.Message);
                    throw;
                }
                catch (OverflowException overflowException)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", overflowException.Message);
                    throw;
                }
                catch (AccessViolationException ave)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", ave.Message);
                    throw;
                }
                catch (NullReferenceException nre)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", nre.Message);
                    throw;
                }
                catch (InvalidOperationException ioe)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", ioe.Message);
                    throw;
                }
                catch (InvalidCastException ice)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", ice.Message);
                    throw;
                }
                catch (SQLiteException sqlEx)
                {
                    RalnoVanLogger.LogFormat("Cannot read chan data from db. Error: '{0}'.", sqlEx.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs one INSERT per access point. The SQL text is reused and a fresh parameter list is
        /// built each time.
        /// </summary>
        private void ImportChanalyzerAccessPoints(IEnumerable<ChanalyzerAccessPoint> chans)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO ChanalyzerAccessPoints (Frequency, SSID, SupportedChannelWidth, Channel, CenterChan, Band, PhyType, " +
                       "BasicRates, OtherRates, Encryption, Authentication, InformationElements) ");
            sql.Append("VALUES (@FREQUENCY, @SSID, @SUPPORTEDCHANNELWIDTH, @CHANNEL, @CENTERCHAN, @BAND, @PHYTYPE, " +
                       "@BASICRATES, @OTHERRATES, @ENCRYPTION, @AUTHENTICATION, @informationElements);");

            foreach (var chan in chans)
            {
                var network = chan.Network;
                var settings = network.PhyTypeSettings;
                var informationElements = network.InformationElements;

                PhyTypeSettings parsedSettings = null;
                // Parsing is attempted only for non-empty information elements. A null or empty
                // array leaves parsedSettings null and forces the fallback below.
                if (informationElements != null && informationElements.Length != 0)
                {
                    parsedSettings = RawNetworkDataExtensions.GetPhyTypeSettings(informationElements);
                }

                // The parsed settings win only when all three checks hold: the channel string
                // converts to a nonzero value, width support is nonzero, and no supported phy type
                // is Unknown.
                if (parsedSettings != null &&
                    RalnoVanValueHelper.ToInt(parsedSettings.GetChannelsAsString()) != 0 &&
                    parsedSettings.GetChannelWidthSupport() != 0 &&
                    !parsedSettings.GetSupportedPhyTypes().Contains(WlanPhyType.Unknown))
                {
                    settings = parsedSettings;
                }
                else
                {
                    // The fallback keeps the settings read from the row. It sets the supported phy
                    // types list to hold just the single stored phy type.
                    var phyTypes = new List<WlanPhyType>();
                    phyTypes.Add(settings.GetSupportedPhyType());
                    settings.SetSupportedPhyTypes(phyTypes);
                }

                var authentication = network.Security.Authentication;
                var encryption = network.Security.Encryption;

                var parameters = new List<SQLiteParameter>();

                parameters.Add(DataStoreExtensionMethods.AddParameter("FREQUENCY", chan.Frequency));
                parameters.Add(DataStoreExtensionMethods.AddParameter("SSID", chan.Network.SSID));
                parameters.Add(DataStoreExtensionMethods.AddParameter("SUPPORTEDCHANNELWIDTH", settings.GetChannelWidthSupport()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("CHANNEL", settings.GetChannel()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("CENTERCHAN", settings.GetCenterChannel()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("BAND", settings.GetBand()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("PHYTYPE", settings.GetSupportedPhyType()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("BASICRATES", settings.GetBasicRatesAsString()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("OTHERRATES", settings.GetOtherRatesAsString()));
                parameters.Add(DataStoreExtensionMethods.AddParameter("ENCRYPTION", encryption));
                parameters.Add(DataStoreExtensionMethods.AddParameter("AUTHENTICATION", authentication));

                // Null elements are stored as SQL NULL. Otherwise the bytes go in as a Binary
                // parameter created with size argument 255.
                if (network.InformationElements == null)
                    parameters.Add(DataStoreExtensionMethods.AddParameter("informationElements", DBNull.Value));
                else
                {
                    var param = DataStoreExtensionMethods.AddParameter("informationElements", System.Data.DbType.Binary, 255);
                    param.Value = network.InformationElements;
                    parameters.Add(param);
                }

                // ExecuteScalar runs the INSERT, and its return value is not used.
                _dbConnection.ExecuteScalar(_database, sql.ToString(), parameters);
            }
        }

        private void CreateNetworksTable()
        {
            // Only drops Networks if it exists. Nothing in this class creates it again.
            _dbConnection.ExecuteSqlStatement(_database, "DROP TABLE IF EXISTS Networks;", null);
        }
    }
}
