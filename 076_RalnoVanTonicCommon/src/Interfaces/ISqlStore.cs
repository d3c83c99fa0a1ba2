using System;
using System.Collections.Generic;
using RalnoVan.Tonic.Common.Models;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// A sweep recording file (.wsx, SQLite): sessions, their calibration and their sweeps.
    /// </summary>
    public interface ISqlStore
    {
        /// <summary>
        /// Opens (creating it if it is new) the recording file at the given path; later calls use it.
        /// </summary>
        void ReInitializeDatabase(string databasePath);

        void CreateSession(ISessionInfo session);

        /// <summary>
        /// Appends sweeps to a session created before; they must come in time order.
        /// </summary>
        void LogDataForSession(ISessionInfo session, IEnumerable<SweepDataElement> sweeps);

        IEnumerable<SweepDataElement> GetAllDataForSession(ISessionInfo session);

        IEnumerable<SweepDataElement> GetDataBetweenTimes(ISessionInfo session, DateTime tailTime, DateTime headTime);

        DateTime GetSessionStartTime(ISessionInfo session);

        DateTime GetSessionEndTime(ISessionInfo session);

        /// <summary>
        /// Time of the first sweep in the file, or DateTime.MinValue when it holds none.
        /// </summary>
        DateTime GetSweepStartTime();

        /// <summary>
        /// Time of the last sweep in the file, or DateTime.MinValue when it holds none.
        /// </summary>
        DateTime GetSweepEndTime();

        IEnumerable<IDictionary<string, object>> GetAllSessionsInfoDict();

        void CloseDataStoreConnection();

        bool IsDatabaseActive();

        string GetDatabaseFilePath();
    }
}
