using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using C = RalnoVan.Model.SessionInfoColumnNames;

namespace RalnoVan.SweepDeviceDataStore;

/// <summary>
/// Sessions and their sweeps in one SQLite file: a row per session in SETTINGS (the columns the sweep
/// data model reads back, with the sweep configuration) and a row per sweep in SWEEP (session,
/// timestamp in ticks, raw payload).
/// </summary>
public sealed partial class SweepDeviceSqlStore
{
    private const string SessionColumns = C.ID + ", " + C.NAME + ", " + C.TYPE + ", " + C.ADAPTER_TYPE + ", " + C.COUNTRY_CODE + ", " +
                                          C.DISPLAY_VISIBILITY + ", " + C.SUBMERGED + ", " + C.REFERENCE_LEVEL + ", " + C.TOP_AMPLITUDE + ", " +
                                          C.UUID + ", " + C.UUID_FROM_DEVICE_FM + ", " + C.WSV_REVISION + ", " + C.X8X + ", " + C.BASELINE_NOISE + ", " +
                                          C.START_TIME + ", " + C.END_TIME + ", " + C.START_FREQUENCY + ", " + C.STEP_SIZE + ", " + C.READINGS_PER_SWEEP + ", " +
                                          C.AMPLITUDE_OFFSET + ", " + C.AMPLITUDE_RESOLUTION + ", " + C.MAX_RSSI + ", " + C.DATA_CEILING;

    public SweepDeviceSqlStore(IEventAggregator eventAggregator, IDataStoreConnection connection)
    {
        _eventAggregator = eventAggregator;
        DbConnection = connection;
        // Records into the connection's live file, as the Wi-Fi store does.
        ItsLiveDataPath = connection.ItsLiveDataPath;
        DataStoreStateChangeEvent = new RegisteredEventHandler<DataStoreStateEventArgs>();
    }

    public override bool OpenDataModel(string dataModelPath)
    {
        ItsLiveDataPath = dataModelPath;
        UpgradeDataStore(dataModelPath);
        DbConnection.ExecuteNonQuery(dataModelPath, "create table if not exists SETTINGS(" + C.ID + " integer primary key, " + C.NAME + " text, " +
            C.TYPE + " integer, " + C.ADAPTER_TYPE + " text, " + C.COUNTRY_CODE + " integer, " + C.DISPLAY_VISIBILITY + " integer, " +
            C.SUBMERGED + " integer, " + C.REFERENCE_LEVEL + " real, " + C.TOP_AMPLITUDE + " real, " + C.UUID + " integer, " +
            C.UUID_FROM_DEVICE_FM + " text, " + C.WSV_REVISION + " text, " + C.X8X + " text, " + C.BASELINE_NOISE + " integer, " +
            C.START_TIME + " integer, " + C.END_TIME + " integer, " + C.START_FREQUENCY + " real, " + C.STEP_SIZE + " real, " +
            C.READINGS_PER_SWEEP + " integer, " + C.AMPLITUDE_OFFSET + " real, " + C.AMPLITUDE_RESOLUTION + " real, " + C.MAX_RSSI + " integer, " +
            C.DATA_CEILING + " integer)");
        DbConnection.ExecuteNonQuery(dataModelPath, "create table if not exists SWEEP(SWEEP_ID integer primary key autoincrement, " + C.ID + " integer not null, timestamp integer not null, data blob not null)");
        ItsDataStoreInitializedFlag = true;
        return true;
    }

    public override void CreateSession(ISessionInfo session)
    {
        var info = (SweepDeviceSessionInfo)session;
        var values = new object[]
        {
            info.ItsKey, info.ItsSessionName ?? string.Empty, (int)info.ItsDataModelType, info.ItsHardwareVersion.ToString(), info.ItsCountryCode,
            info.ItsSessionVisibility, info.ItsSubmergedState, info.ItsReferenceLevel, info.ItsTopAmplitude, info.ItsUuid,
            info.ItsUuidFromDeviceFm ?? string.Empty, info.ItsWsvRevision ?? string.Empty, info.ItsX8X ?? string.Empty, info.ItsSweepDeviceBaseline,
            info.ItsStartTime.Ticks, info.ItsEndTime?.Ticks, info.ItsStartingFrequencyKhz, info.ItsStepSizeHz, info.ItsReadingsPerSweep,
            info.ItsAmplitudeOffsetDbm, info.ItsAmplitudeResolutionDbm, info.ItsMaxRssi, info.ItsDataCeiling
        };
        List<DbParameter> parameters = values.Select((value, i) => SqliteConnection.CreateParameter("@p" + i, value ?? DBNull.Value)).ToList();
        ExecuteNonQuery(DbConnection, ItsCurrentDataPath, "insert or replace into SETTINGS(" + SessionColumns + ") values(" +
            string.Join(", ", values.Select((value, i) => "@p" + i)) + ")", parameters);
    }

    public override void RenameSession(ISessionInfo session)
    {
        ExecuteNonQuery(DbConnection, ItsCurrentDataPath, "update SETTINGS set " + C.NAME + " = @name where " + C.ID + " = @id",
            new[] { SqliteConnection.CreateParameter("@name", ((SweepDeviceSessionInfo)session).ItsSessionName ?? string.Empty), IdParameter(session) });
    }

    /// <summary>Writes all the session's values over its SETTINGS row.</summary>
    public override void UpdateSession(ISessionInfo session)
    {
        CreateSession(session);
    }

    public override void DeleteSession(ISessionInfo session)
    {
        ExecuteNonQuery(DbConnection, ItsCurrentDataPath, "delete from SWEEP where " + C.ID + " = @id", new[] { IdParameter(session) });
        ExecuteNonQuery(DbConnection, ItsCurrentDataPath, "delete from SETTINGS where " + C.ID + " = @id", new[] { IdParameter(session) });
    }

    /// <summary>
    /// One dictionary per stored session, keyed by <see cref="SessionInfoColumnNames"/>; a session
    /// without an end time has no END_TIME key.
    /// </summary>
    public override IList<IDictionary<string, object>> BuildSessionInfoDictionary()
    {
        var sessions = new List<IDictionary<string, object>>();
        lock (DbConnection.ItsQueryLock)
        {
            using (DbDataReader reader = ExecuteReader(DbConnection, ItsCurrentDataPath, "select " + SessionColumns + " from SETTINGS", null))
            {
                while (reader.Read())
                {
                    var session = new Dictionary<string, object>
                    {
                        [C.ID] = Convert.ToInt32(reader[C.ID]),
                        [C.NAME] = reader[C.NAME].ToString(),
                        [C.TYPE] = (DataModelType)Convert.ToInt32(reader[C.TYPE]),
                        [C.ADAPTER_TYPE] = reader[C.ADAPTER_TYPE].ToString(),
                        [C.COUNTRY_CODE] = Convert.ToInt32(reader[C.COUNTRY_CODE]),
                        [C.DISPLAY_VISIBILITY] = Convert.ToInt32(reader[C.DISPLAY_VISIBILITY]),
                        [C.SUBMERGED] = Convert.ToInt32(reader[C.SUBMERGED]),
                        [C.REFERENCE_LEVEL] = Convert.ToSingle(reader[C.REFERENCE_LEVEL]),
                        [C.TOP_AMPLITUDE] = Convert.ToSingle(reader[C.TOP_AMPLITUDE]),
                        [C.UUID] = Convert.ToInt32(reader[C.UUID]),
                        [C.UUID_FROM_DEVICE_FM] = reader[C.UUID_FROM_DEVICE_FM].ToString(),
                        [C.WSV_REVISION] = reader[C.WSV_REVISION].ToString(),
                        [C.X8X] = reader[C.X8X].ToString(),
                        [C.BASELINE_NOISE] = Convert.ToInt32(reader[C.BASELINE_NOISE]),
                        [C.START_TIME] = new DateTime(Convert.ToInt64(reader[C.START_TIME])),
                        [C.START_FREQUENCY] = Convert.ToSingle(reader[C.START_FREQUENCY]),
                        [C.STEP_SIZE] = Convert.ToSingle(reader[C.STEP_SIZE]),
                        [C.READINGS_PER_SWEEP] = Convert.ToInt32(reader[C.READINGS_PER_SWEEP]),
                        [C.AMPLITUDE_OFFSET] = Convert.ToSingle(reader[C.AMPLITUDE_OFFSET]),
                        [C.AMPLITUDE_RESOLUTION] = Convert.ToSingle(reader[C.AMPLITUDE_RESOLUTION]),
                        [C.MAX_RSSI] = Convert.ToInt32(reader[C.MAX_RSSI]),
                        [C.DATA_CEILING] = Convert.ToInt32(reader[C.DATA_CEILING])
                    };
                    if (!(reader[C.END_TIME] is DBNull))
                    {
                        session[C.END_TIME] = new DateTime(Convert.ToInt64(reader[C.END_TIME]));
                    }

                    sessions.Add(session);
                }
            }
        }

        return sessions;
    }

    public override void LogDataForSession(ISessionInfo session, IEnumerable<IDataElement> data)
    {
        DbConnection.BeginTransaction(ItsCurrentDataPath);
        foreach (SweepDataElement sweep in data.OfType<SweepDataElement>())
        {
            ExecuteNonQuery(DbConnection, ItsCurrentDataPath, "insert into SWEEP(" + C.ID + ", timestamp, data) values(@id, @timestamp, @data)",
                new[] { IdParameter(session), SqliteConnection.CreateParameter("@timestamp", sweep.ItsTimestamp.Ticks), SqliteConnection.CreateParameter("@data", sweep.ItsPayload.ToArray()) });
        }

        DbConnection.CommitTransaction(ItsCurrentDataPath);
    }

    public override LockingList<IDataElement> GetAllDataForSession(ISessionInfo session)
    {
        return ReadSweeps("select SWEEP_ID, timestamp, data from SWEEP where " + C.ID + " = @id order by timestamp", IdParameter(session));
    }

    /// <summary>The session's sweeps from the tail time to the head time, both included, oldest first.</summary>
    public override IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DateTime tailTime, DateTime headTime)
    {
        return ReadSweeps("select SWEEP_ID, timestamp, data from SWEEP where " + C.ID + " = @id and timestamp >= @tail and timestamp <= @head order by timestamp",
            IdParameter(session), SqliteConnection.CreateParameter("@tail", tailTime.Ticks), SqliteConnection.CreateParameter("@head", headTime.Ticks));
    }

    private LockingList<IDataElement> ReadSweeps(string query, params DbParameter[] parameters)
    {
        var sweeps = new LockingList<IDataElement>();
        lock (DbConnection.ItsQueryLock)
        {
            using (DbDataReader reader = ExecuteReader(DbConnection, ItsCurrentDataPath, query, parameters))
            {
                while (reader.Read())
                {
                    sweeps.Add(new SweepDataElement((byte[])reader["data"], new DateTime(Convert.ToInt64(reader["timestamp"])), key: Convert.ToInt32(reader["SWEEP_ID"])));
                }
            }
        }

        return sweeps;
    }

    public override int GetDataElementCountForSession(ISessionInfo session)
    {
        return Convert.ToInt32(ExecuteScalar(DbConnection, ItsCurrentDataPath, "select count(*) from SWEEP where " + C.ID + " = @id", new[] { IdParameter(session) }));
    }

    public override bool SessionHasDataElements(ISessionInfo session)
    {
        return GetDataElementCountForSession(session) > 0;
    }

    /// <summary>Time of the session's first sweep, or DateTime.MinValue before any.</summary>
    public override DateTime GetSessionStartTime(ISessionInfo session)
    {
        return SweepTime("min", session);
    }

    /// <summary>Time of the session's last sweep, or DateTime.MinValue before any.</summary>
    public override DateTime GetSessionEndTime(ISessionInfo session)
    {
        return SweepTime("max", session);
    }

    public override TimeSpan GetSessionDuration(ISessionInfo session)
    {
        return GetSessionEndTime(session) - GetSessionStartTime(session);
    }

    /// <summary>This store keeps no notes.</summary>
    public override List<Note> GetNotesForSession(ISessionInfo session)
    {
        return new List<Note>();
    }

    private DateTime SweepTime(string aggregate, ISessionInfo session)
    {
        object ticks = ExecuteScalar(DbConnection, ItsCurrentDataPath, "select " + aggregate + "(timestamp) from SWEEP where " + C.ID + " = @id", new[] { IdParameter(session) });
        return ticks == null || ticks is DBNull ? DateTime.MinValue : new DateTime(Convert.ToInt64(ticks));
    }

    private static DbParameter IdParameter(ISessionInfo session)
    {
        return SqliteConnection.CreateParameter("@id", session.ItsKey);
    }
}
