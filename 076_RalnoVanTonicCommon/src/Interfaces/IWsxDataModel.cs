using System;
using System.Collections.Generic;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The sweep sessions of the open recording, per band, over an ISqlStore.
    /// </summary>
    public interface IWsxDataModel
    {
        ISessionInfo ItsTwoFourGHzSessionInfo { get; }
        ISessionInfo ItsFiveGHzSessionInfo { get; }
        ISessionInfo ItsSixGHzSessionInfo { get; }

        void UpdateDatabaseWithLoadedFilePath(string databasePath);
        void CreateNewSession(ISessionInfo sessionInfo);
        void LogNewSweepData(ISessionInfo sessionInfo, List<SweepDataElement> sweepData);
        DateTime GetSessionLastUpdateDateTime(ISessionInfo sessionInfo);
        DateTime GetSessionHeadTime(ISessionInfo sessionInfo);
        DateTime GetSweepStartTime();
        DateTime GetSweepEndTime();
        IEnumerable<SweepDataElement> GetSweepDataForSession(ISessionInfo sessionInfo, DateTime tailTime, DateTime headTime);
        IEnumerable<SweepDataElement> GetAllDataForSession(ISessionInfo session);
        IEnumerable<ISessionInfo> GetAllSessions();
        ChannelBand GetSweepDataChannelBand();
        void CloseDatabase();
        bool IsDataStoreActive();
        string GetDatabasePath();

        /// <summary>
        /// Forgets the sessions and read positions held for the open recording.
        /// </summary>
        void Clear();
    }
}
