using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.Common.Utilities;

namespace RalnoVan.SweepDeviceSqlStore.Services
{
    public partial class SweepDeviceSQLiteStore
    {
        private static readonly string[] SchemaStatements =
        {
            "create table if not exists data_store_info(format text not null, version text not null)",
            "create table if not exists device_names(id integer primary key autoincrement, device_version integer, device_type text, amplitude_offset_dbm real, amplitude_resolution_dbm real, max_rssi integer)",
            "create table if not exists calibration_settings(id integer primary key autoincrement, start_frequency_khz real, frequency_resolution_mhz real, rbw_khz integer, readings_per_sweep integer)",
            "create table if not exists data_sessions(id integer primary key, name text not null default '', device_name_id integer, calibration_settings_id integer, unit integer, session_tag text not null default '', data_start_timestamp integer)",
            "create table if not exists data_recordings(id integer primary key autoincrement, data_sessions_id integer not null, timestamp integer not null, data blob not null)",
            "create index if not exists data_recordings_session_time on data_recordings(data_sessions_id, timestamp)"
        };

        /// <summary>
        /// Opens the file at ItsCurrentDataPath, creating its tables when they are missing, and
        /// reloads the calibration rows and session ids it already holds.
        /// </summary>
        private void InitializeDatabase()
        {
            PrepareDatabaseFile(ItsCurrentDataPath);
            bool existed = File.Exists(ItsCurrentDataPath) && new FileInfo(ItsCurrentDataPath).Length > 0;

            foreach (string statement in SchemaStatements)
            {
                ItsDataStoreConnection.ExecuteNonQuery(ItsCurrentDataPath, statement, null);
            }

            if (ItsDataStoreConnection.ExecuteScalarQuery(ItsCurrentDataPath, "select count(*) from data_store_info") is long count && count == 0)
            {
                ItsDataStoreConnection.ExecuteNonQuery(ItsCurrentDataPath, "insert into data_store_info(format, version) values(@format, @version)",
                    new List<DbParameter> { new SQLiteParameter("format", DATA_STORE_FORMAT), new SQLiteParameter("version", DATAMODEL_VERSION) });
            }

            ItsTimestamps = new Dictionary<string, long>();
            ItsDeviceNames = new Dictionary<string, long>();
            ItsCalibrationSettings = new List<SweepRecord>();
            ItsSessionsWithSettings = new List<int>();

            lock (ItsDataStoreConnection.ItsQueryLock)
            {
                using (var reader = ItsDataStoreConnection.GetReader(ItsCurrentDataPath, "select id, start_frequency_khz, frequency_resolution_mhz, readings_per_sweep from calibration_settings"))
                {
                    while (reader.Read())
                    {
                        ItsCalibrationSettings.Add(new SweepRecord
                        {
                            Timestamp = Convert.ToInt64(reader["id"], CultureInfo.InvariantCulture),
                            StartingFrequencyKhz = Convert.ToSingle(reader["start_frequency_khz"], CultureInfo.InvariantCulture),
                            FrequencyResolutionMhz = Convert.ToSingle(reader["frequency_resolution_mhz"], CultureInfo.InvariantCulture),
                            ReadingsPerSweep = Convert.ToInt32(reader["readings_per_sweep"], CultureInfo.InvariantCulture)
                        });
                    }
                }

                using (var reader = ItsDataStoreConnection.GetReader(ItsCurrentDataPath, "select id from data_sessions"))
                {
                    while (reader.Read())
                    {
                        ItsSessionsWithSettings.Add(Convert.ToInt32(reader["id"], CultureInfo.InvariantCulture));
                    }
                }
            }

            if (existed)
            {
                PrepareDataStoreForAccessAndModificationIfNeeded(ItsCurrentDataPath);
            }
        }

        /// <summary>
        /// Returns the device row for the session's device name, inserting it the first time, and
        /// remembers it under the session's serial number.
        /// </summary>
        private long AddDeviceNameRecord(TonicSweepDeviceSessionInfo sessionInfo)
        {
            long id;
            if (sessionInfo.ItsDeviceName == null || !ItsDeviceNames.TryGetValue(sessionInfo.ItsDeviceName, out id))
            {
                id = InsertDeviceNameRecord(sessionInfo);
            }

            ItsTimestamps[sessionInfo.ItsSerialNumber] = id;
            return id;
        }

        private SweepRecord InsertCalibrationRecord(TonicSweepDeviceSessionInfo sessionInfo)
        {
            List<DbParameter> insertParameters = new List<DbParameter>
            {
                new SQLiteParameter("start_frequency_khz", sessionInfo.ItsStartingFrequencyKhz),
                new SQLiteParameter("frequency_resolution_mhz", sessionInfo.ItsFrequencyResolutionMhz),
                new SQLiteParameter("rbw_khz", (int)Math.Round(sessionInfo.ItsStepSizeHz / 1000.0)),
                new SQLiteParameter("readings_per_sweep", sessionInfo.ItsReadingsPerSweep)
            };
            long id = Convert.ToInt64(ItsDataStoreConnection.ExecuteScalarQuery(ItsCurrentDataPath, "insert into calibration_settings(start_frequency_khz, frequency_resolution_mhz, rbw_khz, readings_per_sweep) values(@start_frequency_khz, @frequency_resolution_mhz, @rbw_khz, @readings_per_sweep);select last_insert_rowid()", insertParameters), CultureInfo.InvariantCulture);

            var record = new SweepRecord
            {
                Timestamp = id,
                FrequencyResolutionMhz = sessionInfo.ItsFrequencyResolutionMhz,
                ReadingsPerSweep = sessionInfo.ItsReadingsPerSweep,
                StartingFrequencyKhz = sessionInfo.ItsStartingFrequencyKhz
            };
            ItsCalibrationSettings.Add(record);
            return record;
        }

        /// <summary>
        /// Writes the sweeps of a session in one transaction and sets the session's start time
        /// if it has none yet. Nothing is written for a session that was never created.
        /// </summary>
        public void LogDataForSession(ISessionInfo session, IEnumerable<SweepDataElement> sweeps)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (!ItsSessionsWithSettings.Contains(session.ItsId))
            {
                throw new InvalidOperationException("No session " + session.ItsId + " in " + ItsCurrentDataPath);
            }

            List<SweepDataElement> list = sweeps?.ToList() ?? new List<SweepDataElement>();
            if (list.Count == 0)
            {
                return;
            }

            lock (ItsDataStoreConnection.ItsQueryLock)
            {
                ItsDataStoreConnection.BeginTransaction(ItsCurrentDataPath);
                try
                {
                    foreach (SweepDataElement sweep in list)
                    {
                        ItsDataStoreConnection.ExecuteNonQuery(ItsCurrentDataPath, "insert into data_recordings(data_sessions_id, timestamp, data) values(@id, @timestamp, @data)",
                            new List<DbParameter>
                            {
                                new SQLiteParameter("id", session.ItsId),
                                new SQLiteParameter("timestamp", DateTimeUtilities.GetMillisecondsSinceEpoch(sweep.ItsTimestamp)),
                                new SQLiteParameter("data", sweep.ItsPayload.ToArray())
                            });
                    }

                    ItsDataStoreConnection.ExecuteNonQuery(ItsCurrentDataPath, "update data_sessions set data_start_timestamp = @timestamp where id = @id and data_start_timestamp is null",
                        new List<DbParameter>
                        {
                            new SQLiteParameter("id", session.ItsId),
                            new SQLiteParameter("timestamp", DateTimeUtilities.GetMillisecondsSinceEpoch(list[0].ItsTimestamp))
                        });
                    ItsDataStoreConnection.CommitTransaction(ItsCurrentDataPath);
                }
                catch (SQLiteException)
                {
                    ItsDataStoreConnection.RollbackTransaction(ItsCurrentDataPath);
                    throw;
                }
            }
        }

        /// <summary>
        /// The session's first sweep time, or DateTime.MaxValue when it has no sweeps.
        /// </summary>
        public DateTime GetSessionStartTime(ISessionInfo session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            object timestamp = ItsDataStoreConnection.ExecuteScalarQuery(ItsCurrentDataPath, "select coalesce(data_start_timestamp, (select min(timestamp) from data_recordings where data_sessions_id = @id)) from data_sessions where id = @id",
                new List<DbParameter> { new SQLiteParameter("id", session.ItsId) });
            return timestamp != null ? DateTimeUtilities.GetDateTimeFromMilliseconds(Convert.ToInt64(timestamp, CultureInfo.InvariantCulture)) : DateTime.MaxValue;
        }

        public DateTime GetSweepStartTime()
        {
            return GetRecordingTime("select min(timestamp) from data_recordings");
        }

        public DateTime GetSweepEndTime()
        {
            return GetRecordingTime("select max(timestamp) from data_recordings");
        }

        private DateTime GetRecordingTime(string query)
        {
            object timestamp = ItsDataStoreConnection.ExecuteScalarQuery(ItsCurrentDataPath, query);
            return timestamp != null ? DateTimeUtilities.GetDateTimeFromMilliseconds(Convert.ToInt64(timestamp, CultureInfo.InvariantCulture)) : DateTime.MinValue;
        }
    }
}
