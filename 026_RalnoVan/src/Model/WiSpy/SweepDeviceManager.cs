using System;
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Recording;

namespace RalnoVan.Model.WiSpy
{
    /// <summary>
    /// The middle generation's sweep manager: it fronts the recording database the data store opens (the
    /// store takes this manager's <see cref="RecordingDatabaseManager"/>), by session id for the store and
    /// for the active session (the database's active index) for the data window's sweep collection.
    /// </summary>
    public class SweepDeviceManager
    {
        public RegisteredEventHandler<EventArgs> DeviceUninitializedEvent = new RegisteredEventHandler<EventArgs>();

        public SweepDeviceManager()
        {
            ItsRecordingDatabaseManager = new RecordingDatabaseManager();
        }

        public RecordingDatabaseManager ItsRecordingDatabaseManager { get; private set; }

        private int ItsActiveSessionId
        {
            get { return ItsRecordingDatabaseManager.ItsActiveDictionaryIndex; }
        }

        public int SweepCount
        {
            get { return GetSweepDataCountForSession(ItsActiveSessionId); }
        }

        public DateTime ItsSweepHeadTime
        {
            get { return GetSessionEndTime(ItsActiveSessionId); }
        }

        public IEnumerable<SweepData> GetSweepDataBetweenTimes(DateTime tailTime, DateTime headTime)
        {
            return GetSweepDataBetweenTimes(ItsActiveSessionId, tailTime, headTime);
        }

        public IEnumerable<SweepData> GetSweepDataBetweenTimes(int sessionId, DateTime tailTime, DateTime headTime)
        {
            return ItsRecordingDatabaseManager.GetSweepDataBetweenTimes(sessionId, tailTime, headTime);
        }

        public IEnumerable<SweepData> GetNumberOfSweepsAfterTime(int number, DateTime time, int sessionId)
        {
            return ItsRecordingDatabaseManager.GetNumberOfSweepsAfterTime(number, time, sessionId);
        }

        public IEnumerable<SweepData> GetLimitedSweepDataBeforeTime(int sessionId, DateTime headTime, int limit)
        {
            return ItsRecordingDatabaseManager.GetLimitedSweepDataBeforeTime(sessionId, headTime, limit);
        }

        public DateTime GetSessionStartTime(int sessionId)
        {
            return ItsRecordingDatabaseManager.GetSessionStartTime(sessionId);
        }

        public DateTime GetSessionEndTime(int sessionId)
        {
            return ItsRecordingDatabaseManager.GetSessionEndTime(sessionId);
        }

        public TimeSpan GetSessionDuration(int sessionId)
        {
            return ItsRecordingDatabaseManager.GetSessionDuration(sessionId);
        }

        public int GetSweepDataCountForSession(int sessionId)
        {
            return ItsRecordingDatabaseManager.GetSweepDataCountForSession(sessionId);
        }

        public void LogSweepDataForSessionId(SweepData[] sweepData, int sessionId)
        {
            ItsRecordingDatabaseManager.LogSweepDataForSessionId(sweepData, sessionId);
        }
    }
}
