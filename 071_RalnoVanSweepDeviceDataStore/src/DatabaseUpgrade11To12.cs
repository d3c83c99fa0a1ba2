/*
 * Upgrades a SQLite data store from schema 11 to 12. Upgrade creates a staging table
 * poi_upgradeTable and a new screenshot table, then copies rows from the old screenshots table
 * into screenshot. It then reads each point of interest's readings from its own poi_<id> table and
 * writes them into the staging table in transactions of 100-row batches. Finally it renames the
 * staging table to poi_data. AttemptRecovery resumes from a leftover staging table by redoing the
 * readings copy when it looks incomplete, then renames. UpdateVersion and GetDataStoreVersion
 * write and read the single dataVersion value in the version table.
 */
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using static RalnoVan.Model.Events.DataStoreStateEventArgs;

namespace RalnoVan.SweepDeviceDataStore
{


    /// <summary>
    /// Database upgrade from 11 to 12
    /// </summary>
    public class DatabaseUpgrade11To12 : AbstractDatabaseUpgrade
    {
        #region Properties
        protected string ItsDatabase { get; set; }
        protected SqliteConnection ItsDatabaseConnection { get; set; }
        #endregion Properties
        #region Constructor
        /// <summary>
        /// The connection is cast with as, so a connection that is not a SqliteConnection leaves
        /// ItsDatabaseConnection null, and every later database call goes through that null
        /// reference.
        /// </summary>
        public DatabaseUpgrade11To12(string database, IDataStoreConnection dbConnection)
        {
            ItsDatabase = database;
            ItsDatabaseConnection = dbConnection as SqliteConnection;
        }
        #endregion Constructor
        #region Base Methods
        /// <summary>
        /// Does this upgrade! Congrats!
        /// </summary>
        public override void Upgrade() {
            // The order matters. The staging table and screenshot table must exist before their
            // inserts, and the rename in FinishUpgrade must come last because it takes
            // poi_upgradeTable away.
            MakePoiTable();
            IEnumerable<int> pois = GetPois();
            MakeScreenshotTable();
            MoveAllData();
            foreach (KeyValuePair<int, SweepDataElement[]> currData in GetOldData(pois))
            {
                UpdatePoisWithNewData(currData.Value, currData.Key);
            }
            FinishUpgrade();
        }

        /// <summary>
        /// The scalar result is cast directly to string, so the version column must hold text for
        /// the cast to succeed.
        /// </summary>
        protected override string GetDataStoreVersion()
        {
            //get version from the database
            return (string)ItsDatabaseConnection.ExecuteScalar(ItsDatabase, "SELECT dataVersion FROM version", null);
        }

        /// <summary>
        /// With no staging table there is nothing to resume, so this returns without renaming
        /// anything.
        /// </summary>
        public override void AttemptRecovery()
        {
            if (!ItsDatabaseConnection.TableExists(ItsDatabase, "poi_upgradeTable"))
            {
                return;
            }

            // The number of point-of-interest rows is compared with the number of distinct ids
            // already staged. For example, 5 rows in poi against 3 staged ids means some ids are
            // missing, so the whole staging table is emptied and refilled. Equal counts skip
            // straight to the rename.
            if (ItsDatabaseConnection.GetCount(ItsDatabase, "SELECT COUNT(*) FROM poi") >
                ItsDatabaseConnection.GetCount(ItsDatabase, "SELECT COUNT(DISTINCT poiSeriesId) FROM poi_upgradeTable"))
            {
                //clear the upgrade table
                ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "DELETE FROM poi_upgradeTable", null);

                //reperform the upgrade
                IEnumerable<int> pois = GetPoiIds();
                foreach (KeyValuePair<int, SweepDataElement[]> currData in GetOldData(pois))
                {
                    UpdatePoisWithNewData(currData.Value, currData.Key);
                }
            }

            FinishUpgrade();
        }

        /// <summary>
        /// The new version is passed as a bound parameter instead of being spliced into the SQL
        /// text. Every row of version is set, since there is no WHERE clause.
        /// </summary>
        public override void UpdateVersion(string newVersion)
        {
            string query = "UPDATE version SET dataVersion=@dataVersion";

            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SQLiteParameter("@dataVersion", newVersion));

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, query, parameters);
        }
        #endregion BaseMethods
        #region PrivateMethods
        /// <summary>
        /// Creates the table that collects the upgraded point of interest data
        /// </summary>
        private void MakePoiTable()
        {
            // This is a plain CREATE TABLE with no IF NOT EXISTS, so SQLite raises an error when
            // poi_upgradeTable is already present; AttemptRecovery is the path that works with
            // such a leftover table.
            string query = "CREATE TABLE poi_upgradeTable (" +
                "poiSeriesId INTEGER NOT NULL, " +
                "timestampMilliseconds INTEGER, " +
                "spectrumData BLOB)";

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, query, null);
            ReportStatus("Point of interest upgrade table created");
        }

        /// <summary>
        /// Retrieves all point of interest ids
        /// </summary>
        /// <returns></returns>
        private IEnumerable<int> GetPois()
        {
            List<int> ids = new List<int>();
            // The poi column is selected but never read; only poiSeriesId is collected.
            using (System.Data.Common.DbDataReader reader = ItsDatabaseConnection.ExecuteReader(ItsDatabase, "select poiSeriesId, poi from poi", null))
            {
                // HasRows is checked together with Read, so an empty result yields an empty list.
                while (reader.HasRows && reader.Read())
                {
                    int curr = Convert.ToInt32(reader["poiSeriesId"], CultureInfo.InvariantCulture);
                    ids.Add(curr);
                }
                reader.SafeClose();
            }
            return ids;
        }

        /// <summary>
        /// Retrieves the point of interest ids whose data has to be upgraded again
        /// </summary>
        /// <returns></returns>
        private IEnumerable<int> GetPoiIds()
        {
            List<int> ids = new List<int>();
            // Same id collection as GetPois, used by AttemptRecovery to rebuild the staging data
            // for every point of interest.
            using (System.Data.Common.DbDataReader reader = ItsDatabaseConnection.ExecuteReader(ItsDatabase, "select poiSeriesId from poi", null))
            {
                while (reader.HasRows && reader.Read())
                {
                    int curr = Convert.ToInt32(reader["poiSeriesId"], CultureInfo.InvariantCulture);
                    ids.Add(curr);
                }
                reader.SafeClose();
            }
            return ids;
        }

        /// <summary>
        /// Gets the old SweepDataElements from the database
        /// </summary>
        /// <param name="poiIds"></param>
        /// <returns></returns>
        private Dictionary<int, SweepDataElement[]> GetOldData(IEnumerable<int> poiIds)
        {
            List<SweepDataElement> readings;
            string query;
            // Each id maps to all of its readings. Dictionary.Add throws on a duplicate key, so
            // the same id appearing twice in poiIds would stop the upgrade here.
            Dictionary<int, SweepDataElement[]> poisToReadings = new Dictionary<int, SweepDataElement[]>();
            foreach (int currId in poiIds)
            {
                readings = new List<SweepDataElement>();
                // Each point of interest keeps its readings in its own table, named poi_ followed
                // by the id, so the id is concatenated into the table name.
                query = "select spectrumData, timestampSeconds, timestampMilliseconds from poi_" + currId;
                using (System.Data.Common.DbDataReader reader = ItsDatabaseConnection.ExecuteReader(ItsDatabase, query, null))
                {
                    while (reader.HasRows && reader.Read())
                    {
                        long sec = Convert.ToInt64(reader["timestampSeconds"], CultureInfo.InvariantCulture);
                        long ms = Convert.ToInt64(reader["timestampMilliseconds"], CultureInfo.InvariantCulture);
                        // The stored seconds and milliseconds are combined into an offset from
                        // 1970-01-01. For example, sec 2 and ms 500 give 2500 ms, which is
                        // 00:00:02.5 on that date.
                        DateTime ts = new DateTime(1970, 1, 1).AddMilliseconds(sec * 1000 + ms);
                        // spectrumData is stored as Base64 text in the old tables and is decoded
                        // back into bytes for the element.
                        SweepDataElement currElement = new SweepDataElement(Convert.FromBase64String(reader["spectrumData"].ToString()), ts, DataElementType.Spectrum, null);
                        readings.Add(currElement);
                    }
                    reader.SafeClose();
                }
                poisToReadings.Add(currId, readings.ToArray());
            }
            return poisToReadings;
        }

        /// <summary>
        /// Creates a new screenshot table
        /// </summary>
        private void MakeScreenshotTable()
        {
            // The old single timestamp is split into seconds and milliseconds columns here;
            // MoveAllData fills both from that one value.
            string query = "CREATE TABLE screenshot (" +
                "screenshotId INTEGER PRIMARY KEY AUTOINCREMENT, " +
                "poi INTEGER, " +
                "study INTEGER, " +
                "device INTEGER, " +
                "timestampSeconds INTEGER, " +
                "timestampMilliseconds INTEGER, " +
                "screenshotPath NVARCHAR(400), " +
                "caption NVARCHAR(100), " +
                "description NVARCHAR(1000), " +
                "tags NVARCHAR(100))";

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, query, null);
            ReportStatus("Screenshot table created");
        }

        /// <summary>
        /// Inserts one batch of readings of a point of interest into the upgrade table
        /// </summary>
        /// <param name="readings"></param>
        /// <param name="poiId"></param>
        private void InsertReadings(SweepDataElement[] readings, int poiId)
        {
            // One multi-row INSERT is built for the whole batch. The first row binds @bytes, and
            // later rows bind @bytes1, @bytes2 and so on, while all rows share @poiSeriesId. The
            // caller must pass at least one reading, since readings[0] is read unconditionally.
            StringBuilder query = new StringBuilder();
            List<DbParameter> parameters = new List<DbParameter>();

            SQLiteParameter blob = new SQLiteParameter("@bytes", DbType.Binary, 75);
            blob.Value = readings[0].Select(b => b).ToArray();
            parameters.Add(blob);

            // The first reading's time becomes whole milliseconds since 1970-01-01, rounded down.
            // This value is written straight into the SQL text rather than bound as a parameter.
            long timestampMs = (long)Math.Floor((readings[0].Timestamp - new DateTime(1970, 1, 1)).TotalMilliseconds);
            query.Append("INSERT INTO poi_upgradeTable (poiSeriesId, timestampMilliseconds, spectrumData) VALUES (@poiSeriesId, " +
                timestampMs.ToString() + ", @bytes)");

            SQLiteParameter poiParameter = new SQLiteParameter("@poiSeriesId", DbType.Int32);
            poiParameter.Value = poiId;
            parameters.Add(poiParameter);

            for (int curr = 1; curr < readings.Length; curr++)
            {
                SweepDataElement current = readings[curr];
                SQLiteParameter currByteArray = new SQLiteParameter("@bytes" + curr.ToString(), DbType.Binary, 75);
                currByteArray.Value = current.Select(b => b).ToArray();
                parameters.Add(currByteArray);

                // Each later row's time is the first row's milliseconds plus its offset from the
                // first reading, cut to whole milliseconds by the cast. For example, a base of
                // 1000 and an offset of 250.7 ms gives 1250.
                long tsMsd = timestampMs + (long)(current.Timestamp - readings[0].Timestamp).TotalMilliseconds;
                query.Append(", (@poiSeriesId, " + tsMsd.ToString() + ", @bytes" + curr.ToString() + ")");
            }
            query.Append(";");

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, query.ToString(), parameters);
        }

        /// <summary>
        /// Writes the readings of a point of interest into the upgrade table in batches and reports the progress
        /// </summary>
        /// <param name="readings"></param>
        /// <param name="poiId"></param>
        private void UpdatePoisWithNewData(SweepDataElement[] readings, int poiId)
        {
            // All batches for one point of interest run inside one explicit transaction, opened
            // here and closed by the COMMIT at the end.
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "BEGIN;", null);

            float lastProgress = 0f;
            // The number of batches is readings divided by 100, rounded up. For example, 250
            // readings give 3 batches of 100, 100 and 50. An empty array gives 0 batches, so
            // InsertReadings never sees an empty slice.
            for (int batch = 0; batch < Math.Ceiling(readings.Count() / 100f); batch++)
            {
                InsertReadings(readings.Skip(batch * 100).Take(100).ToArray(), poiId);

                // Progress is measured before the current batch is counted, as a fraction from 0
                // to 1. With 250 readings the values are 0, 0.4 and 0.8. The first value differs
                // from lastProgress by less than 0.01 and is skipped, so 40 and 80 percent are
                // reported.
                float progress = (float)(batch * 100) / (float)readings.Count();
                if (progress - lastProgress >= 0.01)
                {
                    double percent = Math.Round(progress * 100f);
                    DataStoreStateChangeEvent.Invoke(this, new DataStoreStateEventArgs(percent.ToString(), DataStoreActivity.Upgrading, DataStoreActivityState.InProgress));
                    lastProgress = progress;
                }
            }

            ItsDatabaseConnection.ExecuteScalar(ItsDatabase, "COMMIT;", null);
        }

        /// <summary>
        /// Moves all screenshots into the new screenshot table
        /// </summary>
        private void MoveAllData()
        {
            // Every screenshot row is collected into one SQL string with one parameter set, and
            // they are executed together once the reader is closed. Row numbers suffix the
            // parameter names so that the rows do not share names.
            StringBuilder query = new StringBuilder();
            List<DbParameter> parameters = new List<DbParameter>();
            int row = 0;

            using (DbDataReader reader = ItsDatabaseConnection.ExecuteReader(ItsDatabase,
                "SELECT poi, study, device, timestamp, screenshotPath, caption, description, tags FROM screenshots", null))
            {
                while (reader.HasRows && reader.Read())
                {
                    string suffix = row.ToString(CultureInfo.InvariantCulture);
                    query.Append("INSERT INTO screenshot (poi, study, device, timestampSeconds, timestampMilliseconds, screenshotPath, caption, description, tags) VALUES (" +
                        "@poi" + suffix + ", @study" + suffix + ", @device" + suffix + ", @timestampSeconds" + suffix + ", @timestampMilliseconds" + suffix +
                        ", @screenshotPath" + suffix + ", @caption" + suffix + ", @description" + suffix + ", @tags" + suffix + ");");

                    parameters.Add(new SQLiteParameter("@poi" + suffix, Convert.ToInt32(reader["poi"], CultureInfo.InvariantCulture)));
                    parameters.Add(new SQLiteParameter("@study" + suffix, Convert.ToInt32(reader["study"], CultureInfo.InvariantCulture)));
                    parameters.Add(new SQLiteParameter("@device" + suffix, Convert.ToInt32(reader["device"], CultureInfo.InvariantCulture)));
                    // The old timestamp value feeds both new columns: seconds as read, and
                    // milliseconds as that value times 1000. For example, 5 is stored as 5 and
                    // 5000.
                    parameters.Add(new SQLiteParameter("@timestampSeconds" + suffix, Convert.ToInt32(reader["timestamp"], CultureInfo.InvariantCulture)));
                    parameters.Add(new SQLiteParameter("@timestampMilliseconds" + suffix, Convert.ToInt64(reader["timestamp"], CultureInfo.InvariantCulture) * 1000));
                    parameters.Add(new SQLiteParameter("@screenshotPath" + suffix, Convert.ToString(reader["screenshotPath"], CultureInfo.InvariantCulture)));
                    // caption and description go through ToString on the raw value, while path and
                    // tags use Convert.ToString with invariant culture.
                    parameters.Add(new SQLiteParameter("@caption" + suffix, reader["caption"].ToString()));
                    parameters.Add(new SQLiteParameter("@description" + suffix, reader["description"].ToString()));
                    parameters.Add(new SQLiteParameter("@tags" + suffix, Convert.ToString(reader["tags"], CultureInfo.InvariantCulture)));

                    row++;
                }
                reader.SafeClose();
            }

            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, query.ToString(), parameters);
            ReportStatus("Screenshots moved");
        }

        /// <summary>
        /// Replaces the old point of interest data with the upgraded data
        /// </summary>
        private void RenameUpgradeTable()
        {
            // After this rename, poi_upgradeTable no longer exists, so a later AttemptRecovery
            // returns at its first check. The per-point-of-interest tables read by GetOldData are
            // left in place by this code.
            ItsDatabaseConnection.ExecuteNonQuery(ItsDatabase, "ALTER TABLE poi_upgradeTable RENAME TO poi_data", null);
        }

        /// <summary>
        /// Completes the upgrade
        /// </summary>
        private void FinishUpgrade()
        {
            // This is shared by Upgrade and AttemptRecovery, so both end with the staging table
            // renamed and a final status report.
            RenameUpgradeTable();
            ReportStatus("Upgrade finished");
        }

        #endregion Private Methods
    }
}
