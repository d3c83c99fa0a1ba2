using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Persistence;
using RalnoVan.Model.Recording;
using RalnoVan.Model.Wifi;
using RalnoVan.Model.WiSpy;
using RalnoVan.Wifi;
using RalnoVan.WiSpy;
using SessionInfo = RalnoVan.SweepDeviceBase.Models.SweepDeviceSessionInfo;

namespace RalnoVan.Model
{
    /// <summary>
    /// Contains stored sweep and wifi data, with utilities to help analyze it
    /// </summary>
    public class DataStore : IDisposable
    {
        #region Properties

        private Dictionary<int, SessionInfo> _itsSessionIdToSessionInfoDict = new Dictionary<int, SessionInfo>();

        public Dictionary<int, SessionInfo> ItsSessionIdToSessionInfoDict
        {
            get { return _itsSessionIdToSessionInfoDict; }
            private set
            {
                _itsSessionIdToSessionInfoDict = value;
                // Every assignment notifies listeners, including assignments made from
                // DeleteSession and LoadDatabase.
                SessionListChangedEvent.Raise(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the <see cref="SessionInfo"/> for the <see cref="ItsActiveSessionId"/>, if it exists, otherwise 
        /// returns <see cref="SessionInfo.NULL"/>
        /// </summary>
        public SessionInfo ItsSessionInfo
        {
            get
            {
                // Unknown or unset ids yield SessionInfo.NULL rather than throwing.
                return ItsSessionIdToSessionInfoDict.TryGetValue(ItsActiveSessionId, out SessionInfo sessionInfo)
                    ? sessionInfo
                    : SessionInfo.NULL;
            }
        }

        public int ItsActiveSessionId { get; private set; }

        public string ItsCurrentRecordingDatabase
        {
            // A loaded file takes precedence over the live database.
            get { return ItsRecordingDbManager.ItsLoadedDatabase ?? ItsRecordingDbManager.ItsLiveDatabase; }
        }

        public bool ItsCurrentSessionIsLiveFlag
        {
            get
            {
                return ItsSessionIdToSessionInfoDict.TryGetValue(ItsActiveSessionId, out SessionInfo session)
                    ? session.ItsIsLiveFlag
                    : false;
            }
        }

        protected Logger ItsLogger { get; set; }

        #region Time stamps, tails and heads

        public int ItsSessionTag { get; private set; }

        private DateTime _itsSweepHeadTime = DateTime.MinValue;

        /// <summary>
        /// Gets the head (the latest time stamp) of the currently active session.
        /// </summary>
        public DateTime ItsSweepHeadTime
        {
            get
            {
                // DateTime.MinValue means "not fetched yet", so the end time is queried once per
                // activation and then kept. Logging sweeps for the active session moves it
                // forward.
                if (DateTime.MinValue == _itsSweepHeadTime) _itsSweepHeadTime = ItsSweepDataDbManager.GetSessionEndTime(ItsActiveSessionId);
                return _itsSweepHeadTime;
            }
        }


        private DateTime _itsSweepTailTime = DateTime.MaxValue;

        /// <summary>
        /// Gets the tail (the earliest time stamp) of the currently active session.
        /// </summary>
        public DateTime ItsSweepTailTime
        {
            get
            {
                // DateTime.MaxValue means "not fetched yet"; ActivateSessionId, FullClear and
                // ReInitializeDefaultDatabase put the sentinel back so the next read queries the
                // new session.
                if (DateTime.MaxValue == _itsSweepTailTime) _itsSweepTailTime = ItsSweepDataDbManager.GetSessionStartTime(ItsActiveSessionId);
                return _itsSweepTailTime;
            }
        }

        public TimeSpan ItsSweepTimeSpan
        {
            get { return ItsSweepHeadTime - ItsSweepTailTime; }
        }

        public DateTime ItsWifiHeadTime
        {
            get { return ItsRecordingDbManager.GetWifiHeadTime(); }
        }

        public DateTime ItsWifiTailTime
        {
            get { return ItsRecordingDbManager.GetWifiTailTime(); }
        }

        public TimeSpan ItsWifiTimeSpan
        {
            get { return ItsRecordingDbManager.GetWifiTimeSpan(); }
        }

        #endregion

        public bool ItsIsLiveDataFlag
        {
            // Goes by whether a database file has been loaded, not by the active session's live
            // flag.
            get { return ItsRecordingDbManager.ItsLoadedDatabase == null; }
        }

        public string ItsLiveDatabase
        {
            get { return ItsRecordingDbManager.ItsLiveDatabase; }
        }

        #region SweepData and WifiData retrieval

        /// <summary>
        /// Returns the length of the sweepdata list for the active session
        /// </summary>
        public int SweepCount
        {
            get
            {
                // Zero means "not loaded", so a session with no sweeps is queried again on every
                // read.
                if (0 == _sweepCount)
                {
                    _sweepCount = ItsSweepDataDbManager.GetSweepDataCountForSession(ItsActiveSessionId);
                }
                return _sweepCount;
            }
        }

        /// <summary>
        /// Returns the number of wifi data associated with the active sessionId, if there are any
        /// </summary>
        public int WifiCount
        {
            get
            {
                // Not cached; every read queries the recording database.
                return ItsRecordingDbManager.GetWifiDataCount();
            }
        }

        #endregion

        #endregion

        #region Fields

        private readonly object ItsLock = new object();

        #region Cached values

        private int _sweepCount;

        #endregion

        #region Dependencies

        private RecordingDatabaseManager ItsRecordingDbManager { get; set; }


        private SweepDeviceManager ItsSweepDataDbManager { get; set; }


        #endregion

        #endregion

        #region Events

        public RegisteredEventHandler<EventArgs> ActiveSessionChangedEvent = new RegisteredEventHandler<EventArgs>();
        public RegisteredEventHandler<DatabaseStateEventArgs> DatabaseStateChangeEvent = new RegisteredEventHandler<DatabaseStateEventArgs>();
        public RegisteredEventHandler<IncomingDataEventArgs<SweepData>> IncomingSweepDataEvent = new RegisteredEventHandler<IncomingDataEventArgs<SweepData>>();
        public RegisteredEventHandler<EventArgs> IncomingWifiDataEvent = new RegisteredEventHandler<EventArgs>();
        public RegisteredEventHandler<ErrorMessageEventArgs> NotifyUserEvent = new RegisteredEventHandler<ErrorMessageEventArgs>();

        /// <summary>
        /// Emitted when sessions are added, deleted, or made live/readonly.
        /// </summary>
        public RegisteredEventHandler<EventArgs> SessionListChangedEvent = new RegisteredEventHandler<EventArgs>();

        #endregion

        #region Constructor

        public DataStore(SweepDeviceManager sweepDeviceManager)
        {
            ItsSweepDataDbManager = sweepDeviceManager;
            Initialize();
        }

        #endregion

        #region Disposal

        /// <summary>
        /// Disposes the DataStore, unsubscribing all listeners on dependent objects
        /// </summary>
        public void Dispose()
        {
            // Mirrors Initialize so that the sweep manager passed to the constructor no longer
            // holds a reference to this DataStore.
            ItsRecordingDbManager.DatabaseStateChangeEvent.ItsEvent -= RecordingDatabaseManagerOnDatabaseStateChangeEvent;
            ItsRecordingDbManager.NotifyUserEvent.ItsEvent -= ItsRecordingDbManagerOnNotifyUserEvent;
            ItsSweepDataDbManager.DeviceUninitializedEvent.ItsEvent -= ItsSweepDataDbManagerOnDeviceUninitializedEvent;
        }

        #endregion

        /// <summary>
        /// Makes the supplied sessionId the active session, and emits a <see cref="ActiveSessionChangedEvent"/>.
        /// Also sets the session tag and resets the sweeps and data timestamps. 
        /// </summary>
        public bool ActivateSessionId(int sessionId)
        {
            bool sessionFound;
            SessionInfo info;
            lock (ItsLock)
            {
                // Only the lookup is made under the lock. The assignments and the event that
                // follow run outside it.
                sessionFound = ItsSessionIdToSessionInfoDict.TryGetValue(sessionId, out info);
            }
            if (sessionFound)
            {
                // The id is set before CreateSessionTag because the tag is built from it.
                ItsActiveSessionId = sessionId;
                ItsSessionTag = CreateSessionTag();
                _sweepCount = 0;
                _itsSweepTailTime = DateTime.MaxValue;
                _itsSweepHeadTime = DateTime.MinValue;
                // Only a live session becomes the recording manager's active index. A read-only
                // session leaves that index where it was.
                if (info.ItsIsLiveFlag)
                    ItsRecordingDbManager.ItsActiveDictionaryIndex = sessionId;
                ActiveSessionChangedEvent.Raise(this,EventArgs.Empty);
            }
            return sessionFound;
        }


        /// <summary>
        /// Deletes the session, and recreates the sessionId dictionary. 
        /// </summary>
        public void DeleteSession(int sessionId)
        {
            
            lock (ItsLock)
            {

                // The rebuilt dictionary replaces this one, so live flags from the old entries are
                // remembered by session id and applied again afterwards.
                var oldLiveSessions = new Dictionary<int, bool>();

                foreach (var session in ItsSessionIdToSessionInfoDict)
                {
                    if (!session.Value.ItsIsLiveFlag) continue;
                    oldLiveSessions[session.Key] = true;
                }

                ItsRecordingDbManager.DeleteSession(sessionId);

                // The setter raises SessionListChangedEvent before the live flags are restored.
                // The raise after the lock gives listeners the corrected flags.
                ItsSessionIdToSessionInfoDict = ItsRecordingDbManager.BuildSessionInfoDictionary();

                var updatedLiveSessions = from liveFlag in oldLiveSessions
                                          from session in ItsSessionIdToSessionInfoDict
                                          where session.Key == liveFlag.Key
                                          select session;

                foreach (var record in updatedLiveSessions)
                {
                    record.Value.ItsIsLiveFlag = true;
                }
            }
            SessionListChangedEvent.Raise(this,EventArgs.Empty);
        }

        /// <summary>
        /// Finds the first valid key in <see cref="ItsSessionIdToSessionInfoDict"/>, if there are any
        /// </summary>
        /// <returns>The first key in the dictionary. Returns 0 if there are no sessions</returns>
        public int FindFirstValidSessionId()
        {
            // "First" follows Dictionary enumeration order, not the lowest id. Returns 0 when
            // empty, which cannot be told apart from a session whose id is 0.
            return ItsSessionIdToSessionInfoDict.Select(s => s.Key).FirstOrDefault();
        }

        /// <summary>
        /// Clears out all the DataStore fields
        /// </summary>
        public void FullClear()
        {
            lock (ItsLock)
            {
                // Clears in place, so the setter's event does not fire and it is raised explicitly
                // below. ItsActiveSessionId is left unchanged.
                ItsSessionIdToSessionInfoDict.Clear();
            }

            _sweepCount = 0;
            _itsSweepTailTime = DateTime.MaxValue;
            _itsSweepHeadTime = DateTime.MinValue;
            ItsSessionTag = 0;
            SessionListChangedEvent.Raise(this,EventArgs.Empty);
        }

        /// <summary>
        /// Returns n sweeps after the given timestamp, if there are n available
        /// </summary>
        public IEnumerable<SweepData> GetNumberOfSweepsAfterTime(int n, DateTime time)
        {
            return ItsSweepDataDbManager.GetNumberOfSweepsAfterTime(n, time, ItsActiveSessionId);
        }

        /// <summary>
        /// Returns the sweeps between head and tail (inclusive)
        /// </summary>
        public IEnumerable<SweepData> GetSweepDataBetweenTimes(DateTime tailTime, DateTime headTime)
        {
            // A reversed range returns an empty list without querying.
            return tailTime <= headTime
                       ? ItsSweepDataDbManager.GetSweepDataBetweenTimes(ItsActiveSessionId, tailTime, headTime)
                       : new List<SweepData>();
        }

        public WifiDataContainer GetWifiDataBetweenTimestamps(DateTime tailTime, DateTime headTime)
        {
            var dataContainer = new WifiDataContainer();
            // A reversed range returns an empty container without querying.
            if (tailTime <= headTime)
            {
                dataContainer = ItsRecordingDbManager.GetWifiDataBetweenTimes(tailTime, headTime);
            }
            return dataContainer;
        }

        public bool LoadDatabase(string filename)
        {
            if (!ItsRecordingDbManager.LoadDatabase(filename)) return false;
            // FullClear raises SessionListChangedEvent with an empty dictionary. Assigning the
            // rebuilt one raises it again with the new sessions.
            FullClear();
            ItsSessionIdToSessionInfoDict = ItsRecordingDbManager.BuildSessionInfoDictionary();

            return true;
        }

        /// <summary>
        /// Stores the <see cref="SweepData"/> in the database.
        /// </summary>
        public void LogSweepDataForSessionId(SweepData[] sweepData, int sessionId)
        {
            ItsSweepDataDbManager.LogSweepDataForSessionId(sweepData, sessionId);
            if (sessionId == ItsActiveSessionId)
            {
                if (0 != _sweepCount) _sweepCount += sweepData.Length;
                // Takes the last element's timestamp as the new head, so sweepData must not be
                // empty.
                _itsSweepHeadTime = sweepData[sweepData.Length - 1].ItsTimestamp;
                IncomingSweepDataEvent.Raise(this,new IncomingDataEventArgs<SweepData>(sweepData, ItsSessionTag));
            }
        }

        /// <summary>
        /// Stores the supplied wifidata in the database.
        /// </summary>
        public void LogWifiData(WifiData data)
        {
            ItsRecordingDbManager.LogWifiData(data);
            IncomingWifiDataEvent.Raise(this,EventArgs.Empty);
        }

        /// <summary>
        /// Returns the index into the <see cref="SweepData"/> array for the given frequency
        /// </summary>
        /// <param name="mhz">Frequency you want to lookup</param>
        /// <returns>Index into the RawData, FilteredData and AmplitudeData arrays in SweepData</returns>
        public int MhzToStepIndex(float mhz)
        {
            // Rounds to the nearest step. For example, min 2400, resolution 0.5 and mhz 2412.3
            // give 24.6, which becomes 25. Math.Round rounds halves to even, so 24.5 gives 24. The
            // result is not clamped, so a frequency below the minimum gives a negative index.
            return (int)Math.Round((mhz - ItsSessionInfo.ItsMinFrequencyMhz) / ItsSessionInfo.ItsFrequencyResolutionMhz);
        }

        public void ReInitializeDefaultDatabase()
        {
            ItsRecordingDbManager.ReInitializeDefaultDatabase();
            _sweepCount = 0;
            // Only the sweep caches are reset. The session dictionary and ItsSessionTag are left
            // as they are.
            _itsSweepTailTime = DateTime.MaxValue;
            _itsSweepHeadTime = DateTime.MinValue;
        }

        /// <summary>
        /// Stores the session info in the database, and updates the dictionary within the datastore too
        /// </summary>
        public void StoreDeviceInfo(int sessionId,SessionInfo sessionInfo)
        {
            ItsRecordingDbManager.WriteDeviceHeader(sessionId, sessionInfo);
            // Dictionary.Add throws on a duplicate session id, and by then the header has already
            // been written.
            ItsSessionIdToSessionInfoDict.Add(sessionId, sessionInfo);
            SessionListChangedEvent.Raise(this,EventArgs.Empty);
        }

        #region Private members

        /// <summary>
        /// Creates a hashcode based on the given sessionId and the database out of thin air so that the UI can determine
        /// when there's a new session.
        /// </summary>
        private int CreateSessionTag()
        {
            // A null database interpolates as empty, so the tag then depends on the id alone.
            // String hash codes may collide and are only comparable within one process run.
            var hashString = $"{ItsCurrentRecordingDatabase}{ItsActiveSessionId}";
            return hashString.GetHashCode();
        }

        internal void UpdateSessionInfo(int oldActiveDictionary)
        {
            // An unknown id returns without raising SessionListChangedEvent.
            if (!ItsSessionIdToSessionInfoDict.TryGetValue(oldActiveDictionary, out SessionInfo oldSession)) return;
            // Marks the session as no longer live and refreshes its stored count and duration from
            // the sweep database.
            oldSession.ItsIsLiveFlag = false;
            oldSession.ItsSweepCount = ItsSweepDataDbManager.GetSweepDataCountForSession(oldActiveDictionary);
            oldSession.ItsDuration = ItsSweepDataDbManager.GetSessionDuration(oldActiveDictionary);
            SessionListChangedEvent.Raise(this,EventArgs.Empty);
        }

        private void Initialize()
        {
            ItsLogger = new Logger(this);
            ItsRecordingDbManager = ItsSweepDataDbManager.ItsRecordingDatabaseManager;
            // Each subscription here is removed in Dispose. The sweep manager is supplied by the
            // caller, so it can outlive this object.
            ItsRecordingDbManager.DatabaseStateChangeEvent.ItsEvent += RecordingDatabaseManagerOnDatabaseStateChangeEvent;
            ItsSweepDataDbManager.DeviceUninitializedEvent.ItsEvent += ItsSweepDataDbManagerOnDeviceUninitializedEvent;
            ItsRecordingDbManager.NotifyUserEvent.ItsEvent += ItsRecordingDbManagerOnNotifyUserEvent;
        }

        private void RecordingDatabaseManagerOnDatabaseStateChangeEvent(object sender, DatabaseStateEventArgs data)
        {
            DatabaseStateChangeEvent.Raise(this,data);
        }

        private void ItsRecordingDbManagerOnNotifyUserEvent(object sender, ErrorMessageEventArgs data)
        {
            NotifyUserEvent.Raise(this,data);
        }

        private void ItsSweepDataDbManagerOnDeviceUninitializedEvent(object sender, EventArgs data)
        {
            // A device becoming uninitialized is reported to listeners as an active-session
            // change.
            ActiveSessionChangedEvent.Raise(this,data);
        }
        #endregion

        public IEnumerable<SweepData> GetLimitedSweepDataBeforeTime(DateTime headTime, int limit)
        {
            return ItsSweepDataDbManager.GetLimitedSweepDataBeforeTime(ItsActiveSessionId, headTime, limit);
        }
    }
}
