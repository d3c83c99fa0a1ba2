/*
 * Keeps an in-memory list of sweep recording sessions in step with a backing data store, and
 * tracks two slots: an active session and an inactive session. GetAllISessionInfo builds the
 * session objects from the store's rows and carries over the live flag from any matching entry
 * already in the map. OpenDataModel, Initialize and CreateSession fill the map that way. Session,
 * note and slot changes go to the store first and are then announced on the event aggregator,
 * several of them as a SessionStateContainer holding both slots. The map and slot updates share
 * one lock object, and the swap and note handlers receive nothing until TurnOn has subscribed
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Interfaces;
using RalnoVan.WiSpy.Enums;
using Ninject;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;

namespace RalnoVan.SweepDeviceBase.Models
{
    public partial class SweepDeviceDataModel : IDataModel, ISweepDeviceComponent
    {
        /// <summary>
        /// Used both to subscribe the handlers in TurnOn and to publish every notification; it is
        /// protected, so derived code can publish on the same channel.
        /// </summary>
        protected readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Reset at the start of every CreateSession call, even when the passed session turns out
        /// not to be a SweepDeviceSessionInfo and nothing is stored.
        /// </summary>
        private readonly TimeSpanSynchronizer _timeSpanSynchronizer;
        /// <summary>
        /// Backing list for ItsSessionMap; FinalizeSession, SetActiveSession and SetInactiveSession
        /// read this field directly while holding _the_locker.
        /// </summary>
        private IList<ISessionInfo> _sessionList;
        /// <summary>
        /// Tokens saved by RegisterForEvents and handed back in _UnregisterForEvents, so only these
        /// exact subscriptions are removed; each registration overwrites them.
        /// </summary>
        private SubscriptionToken _token_swapActiveSessionSubscriberToken;
        private SubscriptionToken _token_noteAddedOrModifiedEvent;
        private SubscriptionToken _token_noteRemovedEvent;

        /// <summary>
        /// Slot that note events and the active-session data methods act on;
        /// SweepDeviceSessionInfo.NULL marks it as empty instead of a null reference.
        /// </summary>
        public ISessionInfo ItsActiveSession { get; protected set; }
        public IDataStore ItsDataStore { get; set; }
        /// <summary>
        /// Second slot, which _SwapActiveSessionStorage exchanges with the active one;
        /// GetUnifiedTime and GetActiveSessionTimeSpan combine both slots only when this one is not
        /// NULL.
        /// </summary>
        public ISessionInfo ItsInactiveSession { get; protected set; }
        /// <summary>
        /// The lock guards only reading and replacing the list reference; code that changes the
        /// list's contents takes _the_locker itself, as CreateSession and DeleteSession do.
        /// </summary>
        public IList<ISessionInfo> ItsSessionMap
        {
            get
            {
                lock(_the_locker)
                {
                    return _sessionList;
                }
            }
            set
            {
                lock(_the_locker)
                {
                    _sessionList = value;
                }
            }
        }

        /// <summary>
        /// Single monitor for the map and both slots; because C# lock is reentrant, OpenDataModel
        /// and Initialize can call GetAllISessionInfo, which locks again, on the same thread
        /// without deadlocking.
        /// </summary>
        private readonly object _the_locker = new object();
        /// <summary>
        /// The store comes from the binding named Sweep; both slots start at the NULL marker and
        /// the map starts empty, so reads before OpenDataModel or Initialize see empty state
        /// instead of null.
        /// </summary>
        public SweepDeviceDataModel(IEventAggregator eventAggregator, [Named("Sweep")] IDataStore dataStore, TimeSpanSynchronizer timeSpanSynchronizer)
        {
            _eventAggregator = eventAggregator;
            ItsActiveSession = ItsInactiveSession = SweepDeviceSessionInfo.NULL;
            ItsSessionMap = new List<ISessionInfo>();
            ItsDataStore = dataStore;
            _timeSpanSynchronizer = timeSpanSynchronizer;
        }

        #region events

        /// <summary>
        /// Subscribes the swap handler and both note handlers, keeping each returned token for
        /// TurnOff.
        /// </summary>
        private void RegisterForEvents()
        {
            _token_swapActiveSessionSubscriberToken = _eventAggregator.GetEvent<SwapActiveSessionEvent>()
                .Subscribe(_SwapActiveSessionHandler);
            _token_noteAddedOrModifiedEvent = _eventAggregator.GetEvent<NoteAddedOrModifiedEvent>().Subscribe(_AddOrModifyNote);
            _token_noteRemovedEvent = _eventAggregator.GetEvent<NoteRemovedEvent>().Subscribe(_DeleteNote);
        }

        void
            _UnregisterForEvents()
        {
            _eventAggregator.GetEvent<SwapActiveSessionEvent>().Unsubscribe(_token_swapActiveSessionSubscriberToken);
            _eventAggregator.GetEvent<NoteAddedOrModifiedEvent>().Unsubscribe(_token_noteAddedOrModifiedEvent);
            _eventAggregator.GetEvent<NoteRemovedEvent>().Unsubscribe(_token_noteRemovedEvent);
        }

        private void _DeleteNote(Note note)
        {
            // The map entry is first pointed at the active session object, so the map and the slot
            // hold the same instance before the store changes its notes; listeners then get a
            // NoteStateChangedEvent with no payload and must read the note state themselves.
            _UpdateActiveSessionInMap();
            ItsDataStore.DeleteNoteForSession(ItsActiveSession, note);
            _eventAggregator.GetEvent<NoteStateChangedEvent>().Publish(EventArgs.Empty);
        }

        private void _AddOrModifyNote(Note note)
        {
            // Same sequence as _DeleteNote, but the note is logged through LogNoteForSession.
            _UpdateActiveSessionInMap();
            ItsDataStore.LogNoteForSession(ItsActiveSession, note);
            _eventAggregator.GetEvent<NoteStateChangedEvent>().Publish(EventArgs.Empty);
        }

        void
            _UpdateActiveSessionInMap()
        {
            // Replace the map's entry for the active session with the active session object
            int activeSessionId = ItsActiveSession.ItsKey;
            // Only the first entry whose key matches is replaced; when no entry has the active
            // session's key, the loop finds nothing and the map stays as it is.
            lock(_the_locker)
            {
                for(int i = 0; i < ItsSessionMap.Count; i++)
                {
                    if(ItsSessionMap[i].ItsKey == activeSessionId)
                    {
                        ItsSessionMap[i] = ItsActiveSession;
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Handler for SwapActiveSessionEvent; the event arguments are ignored and the two slots
        /// are simply exchanged.
        /// </summary>
        private void
            _SwapActiveSessionHandler(EventArgs e)
        {
            _SwapActiveSessionStorage();
        }

        #endregion

        #region private data functions

        public ISessionInfo
        CreateSession(ISessionInfo session)
        {
            // Only SweepDeviceSessionInfo inputs are stored; any other type, or null, makes the
            // method return null without touching the store.
            SweepDeviceSessionInfo info = session as SweepDeviceSessionInfo;
            _timeSpanSynchronizer.Reset();
            ISessionInfo retSessionInfo = null;
            if(info == null)
            {
                return null;
            }

            try
            {
                ItsDataStore.CreateSession(info);
                // The session is read back from the store instead of being used as passed, so the
                // map holds an object built from the stored row; finding it rebuilds every session
                // the store knows.
                ISessionInfo storedSession = GetAllISessionInfo().FirstOrDefault(e => e.ItsKey == info.ItsKey);
                // GetAllISessionInfo carries the live flag over only from sessions already in the
                // map, and this one has not been added yet, so the caller's flag is copied by
                // hand.
                storedSession.ItsLiveFlag = info.ItsLiveFlag;
                lock(_the_locker)
                {
                    ItsSessionMap.Add(storedSession);
                }

                PublishNewSessionMap();
                retSessionInfo = storedSession;
            }
            catch(ArgumentOutOfRangeException ex)
            {
                // Out-of-range and null-argument failures are written to the console and the
                // method returns null; exceptions of other types propagate to the caller.
                Console.WriteLine(ex.Message);
            }
            catch(ArgumentNullException ex)
            {
                Console.WriteLine(ex.Message);
            }

            return retSessionInfo;
        }

        protected void
            PublishNewSessionMap()
        {
            // The payload carries only the two current slots, not the session list itself.
            _eventAggregator.GetEvent<SessionMapChangedEvent>().Publish(new SessionStateContainer(ItsActiveSession, ItsInactiveSession));
        }

        #endregion

        #region ISweepDevice Session/Recording Management

        public void
            UpdateSessionName(ISessionInfo session)
        {
            // First throws InvalidOperationException when no map entry has the session's key; the
            // name reaches the mapped object before the store rename, so the map already shows it
            // if RenameSession then fails.
            lock(_the_locker)
            {
                (ItsSessionMap.First(e => e.ItsKey == session.ItsKey) as SweepDeviceSessionInfo).ItsSessionName =
                    (session as SweepDeviceSessionInfo).ItsSessionName;
            }

            ItsDataStore.RenameSession(session);

            _eventAggregator.GetEvent<SessionNameChangedEvent>()
                .Publish(new SessionStateContainer(ItsActiveSession, ItsInactiveSession));
        }

        public void
            DataStore_DataStoreStateChangedEvent(object sender, DataStoreStateEventArgs e)
        {
            // Forwards the store's state-change arguments unchanged onto the aggregator, so
            // listeners need no reference to the store.
            _eventAggregator.GetEvent<DataStoreStateChangeEvent>().Publish(e);
        }


        public void
            DeleteSession(ISessionInfo session)
        {
            ISessionInfo sessionToDelete = session;

            // Delete the session from the data store
            ItsDataStore.DeleteSession(sessionToDelete);

            // Matching here uses Equals, not a key comparison; only a single match is removed, so
            // with zero or several matches the map keeps its entries although the store has
            // already deleted the session.
            lock(_the_locker)
            {
                // Remove the session targeted for deletion from the session list
                List<ISessionInfo> matchingSessions = ItsSessionMap.Where(e => e.Equals(sessionToDelete)).ToList();
                if(matchingSessions.Count == 1)
                {
                    ItsSessionMap.Remove(matchingSessions[0]);
                }
                else if(matchingSessions.Count > 1)
                {
                    Console.WriteLine("");
                }
            }

            // Published even when no map entry was removed.
            PublishNewSessionMap();
        }

        public void
            FinalizeSession(int sessionId, bool deviceRemoved)
        {
            // The store queries below run while the lock is held, so other threads waiting on the
            // map or slots are blocked until they finish.
            lock(_the_locker)
            {
                // Update the session's state from the data store
                foreach(ISessionInfo sess in _sessionList.Where(e => e.ItsKey == sessionId))
                {
                    // Marks the session as no longer live and refreshes its sweep count and
                    // duration from the store; a session id that is not in the map changes nothing
                    // here.
                    sess.ItsLiveFlag = false;
                    sess.ItsSweepCount = ItsDataStore.GetDataElementCountForSession(sess);
                    sess.ItsDuration = ItsDataStore.GetSessionDuration(sess);
                }

                // Everything below here is unnecessary if the device_removed flag is set to false.
                if(!deviceRemoved)
                {
                    // Returning inside the lock leaves the method entirely, so without device
                    // removal the slots keep their sessions and no SessionMapChangedEvent is
                    // published.
                    return;
                }

                // If the session is the active one, swap the inactive session in and clear the inactive slot.
                if(ItsActiveSession.ItsKey == sessionId)
                {
                    // Example: active session A is finalized while B is inactive; the swap makes B
                    // active and A inactive, then the inactive slot is cleared, leaving only B.
                    // With no inactive session, A stays in the active slot.
                    if(!Equals(ItsInactiveSession, SweepDeviceSessionInfo.NULL))
                    {
                        _SwapActiveSessionStorage();
                        ItsInactiveSession = SweepDeviceSessionInfo.NULL;
                    }
                }

                // Oh good, this IS the inactive session.
                if(ItsInactiveSession.ItsKey == sessionId)
                {
                    // After the swap above the inactive slot already holds NULL, so this branch
                    // only changes anything when the finalized session was the inactive one from
                    // the start.
                    ItsInactiveSession = SweepDeviceSessionInfo.NULL;
                }
            }

            PublishNewSessionMap();
        }

        /// <summary>
        /// Sets the session's end time to DateTime.MaxValue before truncating in the store;
        /// GetSessionTailTime and InsertDataElements treat that value as a marker and replace it
        /// with a store value or with a value from the next inserted batch.
        /// </summary>
        public void
            TruncateSessionData(ISessionInfo sessionInfo)
        {
            ((SweepDeviceSessionInfo)sessionInfo).ItsEndTime = DateTime.MaxValue;
            ItsDataStore.TruncateSessionData(sessionInfo);
        }

        #endregion

        #region public Data Functions

        public bool
            OpenDataModel(string dataModelPath)
        {
            lock(_the_locker)
            {
                // The map is rebuilt even when the store reports failure, and the store's result
                // is returned as it came.
                bool retVal = ItsDataStore.OpenDataModel(dataModelPath);
                ItsSessionMap = GetAllISessionInfo().ToList();
                return retVal;
            }
        }

        public void
            CloseDataModel()
        {
            lock(_the_locker)
            {
                // Both slots go back to the NULL marker and the map is emptied; unlike Initialize,
                // no SessionMapChangedEvent is published.
                ItsDataStore.Close();

                ItsInactiveSession = ItsActiveSession = SweepDeviceSessionInfo.NULL;

                ItsSessionMap = new List<ISessionInfo>();
            }
        }

        /// <summary>
        ///     Makes the first known session the active session, or the null session if none are known.
        /// </summary>
        /// <returns>
        ///     Returns the session id of the new active session
        /// </returns>
        public int
            FindFirstValidSessionId()
        {
            // GetAllISessionInfo orders sessions by start time, newest first, so "first" here
            // means the session that started most recently; no event is published for the change.
            ItsActiveSession = GetAllISessionInfo().FirstOrDefault() ?? SweepDeviceSessionInfo.NULL;
            return ItsActiveSession.ItsKey;
        }

        public DateTime GetUnifiedHeadTime()
        {
            return GetUnifiedTime(GetSessionHeadTime);
        }

        public DateTime GetUnifiedTailTime()
        {
            return GetUnifiedTime(GetSessionTailTime);
        }

        /// <summary>
        /// The while loops return on their first pass, so they act as if tests. With both slots set
        /// it returns the later of the two times, e.g. times 5 and 8 give 8; with only an active
        /// session its time; with no active session DateTime.MaxValue, even if an inactive one is
        /// set.
        /// </summary>
        public DateTime GetUnifiedTime(Func<ISessionInfo, DateTime> sessionTimeFunc)
        {
            while(!Equals(ItsActiveSession, SweepDeviceSessionInfo.NULL))
            {
                DateTime hist = sessionTimeFunc(ItsActiveSession);

                while(!Equals(ItsInactiveSession, SweepDeviceSessionInfo.NULL))
                {
                    DateTime pres = sessionTimeFunc(ItsInactiveSession);

                    return hist < pres ? pres : hist;
                }

                return hist;
            }

            return DateTime.MaxValue;
        }

        /// <summary>
        /// Same pattern as GetUnifiedTime applied to durations: the longer of the two slot
        /// durations (3 and 7 minutes give 7), the active one alone, or zero when no active session
        /// is set.
        /// </summary>
        public TimeSpan GetActiveSessionTimeSpan()
        {
            while(!Equals(ItsActiveSession, SweepDeviceSessionInfo.NULL))
            {
                TimeSpan hist = GetSessionTimeSpan(ItsActiveSession);

                while(!Equals(ItsInactiveSession, SweepDeviceSessionInfo.NULL))
                {
                    TimeSpan pres = GetSessionTimeSpan(ItsInactiveSession);

                    return hist > pres ? hist : pres;
                }

                return hist;
            }

            return new TimeSpan(0);
        }
        #region session logging methods

        /// <summary>
        ///     Gathers all sessions irrespective of live status from database
        /// </summary>
        /// <returns>
        ///     Returns a list of all sessions, live and not live
        /// </returns>
        public IEnumerable<ISessionInfo> GetAllISessionInfo()
        {
            // Every column read through the indexer must exist (otherwise KeyNotFoundException),
            // and because the casts unbox, it must hold exactly the cast type; a boxed double cast
            // to float throws InvalidCastException. Only END_TIME and START_TIME are optional.
            IList<IDictionary<string, object>> sessionDictionaryList = ItsDataStore.BuildSessionInfoDictionary();
            IList<ISessionInfo> retList = new List<ISessionInfo>();
            foreach(IDictionary<string, object> sessionDictionary in sessionDictionaryList)
            {
                SweepDeviceSessionInfo session = new SweepDeviceSessionInfo((int)sessionDictionary[SessionInfoColumnNames.ID]);
                string adapterType = sessionDictionary[SessionInfoColumnNames.ADAPTER_TYPE].ToString();
                // The adapter type is stored as text and parsed by enum member name or numeric
                // string; a name that is not a HardwareVersion member throws ArgumentException.
                session.ItsHardwareVersion = (HardwareVersion)System.Enum.Parse(typeof(HardwareVersion), adapterType);
                session.ItsCountryCode = (int)sessionDictionary[SessionInfoColumnNames.COUNTRY_CODE];
                session.ItsSessionVisibility = (int)sessionDictionary[SessionInfoColumnNames.DISPLAY_VISIBILITY];
                session.ItsSubmergedState = (int)sessionDictionary[SessionInfoColumnNames.SUBMERGED];
                session.ItsReferenceLevel = (float)sessionDictionary[SessionInfoColumnNames.REFERENCE_LEVEL];
                session.ItsTopAmplitude = (float)sessionDictionary[SessionInfoColumnNames.TOP_AMPLITUDE];
                session.ItsUuid = (int)sessionDictionary[SessionInfoColumnNames.UUID];
                session.ItsUuidFromDeviceFm = sessionDictionary[SessionInfoColumnNames.UUID_FROM_DEVICE_FM].ToString();
                session.ItsSessionName = sessionDictionary[SessionInfoColumnNames.NAME].ToString();
                session.ItsWsvRevision = sessionDictionary[SessionInfoColumnNames.WSV_REVISION].ToString();
                session.ItsX8X = sessionDictionary[SessionInfoColumnNames.X8X].ToString();
                session.ItsDataModelType = (DataModelType)sessionDictionary[SessionInfoColumnNames.TYPE];
                session.ItsSweepDeviceBaseline = (int)sessionDictionary[SessionInfoColumnNames.BASELINE_NOISE];
                session.ItsStartingFrequencyKhz = (float)sessionDictionary[SessionInfoColumnNames.START_FREQUENCY];
                session.ItsStepSizeHz = (float)sessionDictionary[SessionInfoColumnNames.STEP_SIZE];
                session.ItsReadingsPerSweep = (int)sessionDictionary[SessionInfoColumnNames.READINGS_PER_SWEEP];
                session.ItsAmplitudeOffsetDbm = (float)sessionDictionary[SessionInfoColumnNames.AMPLITUDE_OFFSET];
                session.ItsAmplitudeResolutionDbm = (float)sessionDictionary[SessionInfoColumnNames.AMPLITUDE_RESOLUTION];
                session.ItsMaxRssi = (int)sessionDictionary[SessionInfoColumnNames.MAX_RSSI];
                session.ItsDataCeiling = (int)sessionDictionary[SessionInfoColumnNames.DATA_CEILING];

                // When a time column is missing, the value SweepDeviceSessionInfo starts with
                // stays in place.
                if(sessionDictionary.ContainsKey(SessionInfoColumnNames.END_TIME))
                {
                    session.ItsEndTime = (DateTime)sessionDictionary[SessionInfoColumnNames.END_TIME];
                }

                if(sessionDictionary.ContainsKey(SessionInfoColumnNames.START_TIME))
                {
                    session.ItsStartTime = (DateTime)sessionDictionary[SessionInfoColumnNames.START_TIME];
                }

                // Duration and notes each cost a further store call per row, so building the list
                // makes two extra store calls for every session.
                session.ItsDuration = ItsDataStore.GetSessionDuration(session);
                session.ItsNotes = ItsDataStore.GetNotesForSession(session);

                // The lock is taken per row only to scan the map; the first map entry equal to the
                // new object lends its live flag, and a session absent from the map keeps whatever
                // flag it starts with.
                lock(_the_locker)
                {
                    // Carry the live state over from the matching session already in the map
                    foreach(ISessionInfo existingSession in ItsSessionMap.Where(e => e.Equals(session)))
                    {
                        session.ItsLiveFlag = existingSession.ItsLiveFlag;
                        break;
                    }
                }

                session.Initialize();
                retList.Add(session);
            }

            // OrderByDescending is deferred, so the sort runs each time the result is enumerated,
            // although the session objects were already built above.
            return retList.OrderByDescending(e => ((SweepDeviceSessionInfo)e).ItsStartTime);
        }

        public IDictionary<string, string> GetFeatureManifest(string fileName)
        {
            try
            {
                // Any failure from the store becomes a null return, so callers must check for
                // null.
                return ItsDataStore.GetFeatureManifest(fileName);
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ToDictionary throws ArgumentException if two rows share a key; each call rebuilds every
        /// session from the store.
        /// </summary>
        public Dictionary<int, ISessionInfo> GetAllSessionsDictionary()
        {
            // Grab all the ISessionInfo known to the current data store
            return GetAllISessionInfo().ToDictionary(e => e.ItsKey);
        }

        #endregion

        #region Data Fetching Functions - Return IEnumerable<IDataElement>

        public int GetDataElementCountForActiveSession()
        {
            return GetDataElementCountForSession(ItsActiveSession);
        }

        public int GetDataElementCountForSession(ISessionInfo session)
        {
            return ItsDataStore.GetDataElementCountForSession(session);
        }

        public bool SessionHasDataElements(ISessionInfo session)
        {
            return ItsDataStore.SessionHasDataElements(session);
        }

        public bool ActiveSessionHasDataElements()
        {
            return SessionHasDataElements(ItsActiveSession);
        }
        
        /// <summary>
        /// Thin pass-throughs to the data store; tailTime comes before headTime, in the same order
        /// GetDataBetweenTimes takes them.
        /// </summary>
        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DateTime tailTime,
                                                         DateTime headTime)
        {
            return ItsDataStore.GetDataBetweenTimes(session, tailTime, headTime);
        }
        
        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DataElementType type,
                                                             DateTime tailTime, DateTime headTime)
        {
            return ItsDataStore.GetDataBetweenTimes(session, type, tailTime, headTime);
        }
        
        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session)
        {
            return ItsDataStore.GetAllDataForSession(session);
        }

        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DataElementType type)
        {
            return ItsDataStore.GetAllDataForSession(session, type);
        }


        #endregion

        #region Data Fetching Functions - using the active session as a parameter

        /// <summary>
        /// ItsActiveSession is read once and passed on as an argument, so a later swap does not
        /// change which session an issued query targets.
        /// </summary>
        public IEnumerable<IDataElement> GetDataElementsInActiveSession(DateTime tailTime,
                                                                            DateTime headTime)
        {
            return GetDataElements(ItsActiveSession, tailTime, headTime);
        }
        
        public IEnumerable<IDataElement> GetDataElementsInActiveSession(DataElementType type, DateTime tailTime,
                                                                        DateTime headTime)
        {
            return GetDataElements(ItsActiveSession, type, tailTime, headTime);
        }

        #endregion

        #region Data Fetching for Export

        public Dictionary<int, ISessionInfo> GetLiveSessionsDictionary()
        {
            // The live flag comes only from the map carry-over in GetAllISessionInfo, so only
            // sessions that are in the map and flagged live appear here.
            return GetAllISessionInfo().Where(e => e.ItsLiveFlag)
                .ToDictionary(e => e.ItsKey);
        }

        #endregion

        #region Data Fetching TimeSpan

        public DateTime
            GetSessionHeadTime(ISessionInfo session)
        {
            // Read from the store on each call; nothing is cached on the session object.
            return ItsDataStore.GetSessionEndTime(session);
        }

        /// <summary>
        /// When ItsEndTime holds the MaxValue marker, it is filled from the store's session start
        /// time and kept on the object, so later calls skip the store; a null ItsEndTime falls back
        /// to DateTime.MaxValue through ??.
        /// </summary>
        public DateTime
            GetSessionTailTime(ISessionInfo session)
        {
            // Perform a sessionTailTime load if necessary
            if(((SweepDeviceSessionInfo)session).ItsEndTime == DateTime.MaxValue)
            {
                ((SweepDeviceSessionInfo)session).ItsEndTime = ItsDataStore.GetSessionStartTime(session);
            }

            return ((SweepDeviceSessionInfo)session).ItsEndTime ?? DateTime.MaxValue;
        }

        public TimeSpan
            GetSessionTimeSpan(ISessionInfo session)
        {
            return ItsDataStore.GetSessionDuration(session);
        }

        #endregion

        #region Data Fetching for Live Streaming

        public IEnumerable<IDataElement> GetSweepsAfterTime(ISessionInfo session, DataElementType type,
                                                            DateTime time, int limit)
        {
            return ItsDataStore.GetLimitedDataAfterTime(session, type, time, limit);
        }
        
        public IEnumerable<IDataElement> GetSweepsAfterTimeForActiveSession(DataElementType type, DateTime time,
                                                                            int limit)
        {
            return GetSweepsAfterTime(ItsActiveSession, type, time, limit);
        }
        
        public IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DateTime headTime, int limit)
        {
            return ItsDataStore.GetLimitedDataBeforeTime(ItsActiveSession, headTime, limit);
        }

        public IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DataElementType type,
                                                                                   DateTime headTime, int limit)
        {
            return ItsDataStore.GetLimitedDataBeforeTime(ItsActiveSession, type, headTime, limit);
        }

        #endregion

        #region Data Insertion

        /// <summary>
        /// Rebuilds the map from the store that is already open, then publishes the change after
        /// the lock is released.
        /// </summary>
        public void Initialize()
        {
            lock(_the_locker)
            {
                ItsSessionMap = GetAllISessionInfo().ToList();
            }

            PublishNewSessionMap();
        }


        public void
            InsertDataElements(ISessionInfo session, IEnumerable<IDataElement> dataElements)
        {
            // Only an object whose runtime type implements IList<SweepDataElement> is accepted; a
            // lazy sequence throws here even when every element is a SweepDataElement.
            if(!(dataElements is IList<SweepDataElement> list))
            {
                throw new Exception("IList<SweepDataElement> could not be built!");
            }

            IList<IDataElement> datesToInsert;
            // A List<SweepDataElement> fails this test because IList<T> is invariant, so ToList
            // copies it into a new List<IDataElement>.
            if(dataElements is IList<IDataElement>)
            {
                datesToInsert = (IList<IDataElement>) dataElements;
            }
            else
            {
                datesToInsert = dataElements.ToList();
            }

            // When the session's end time holds the MaxValue marker, for example after
            // TruncateSessionData, it is set to the earliest timestamp in this batch.
            if(Equals(((SweepDeviceSessionInfo)session).ItsEndTime, DateTime.MaxValue))
            {
                ((SweepDeviceSessionInfo)session).ItsEndTime = list.Min(x => x.ItsTimestamp);
            }
            
            // The store write comes before the event, so listeners that query the store on
            // SessionDataAvailableEvent can find the new elements; the event carries the same list
            // that was logged.
            ItsDataStore.LogDataForSession(session, datesToInsert);
            _eventAggregator.GetEvent<SessionDataAvailableEvent>().Publish(new SessionData(session, datesToInsert));
        }

        /// <summary>
        ///     Inserts data elements into the active session
        /// </summary>
        /// <param name="dataElements">Sweeps, SpectralData, and AccessPoints to insert into the DataStore.</param>
        public void InsertDataElementsInActiveSession(IEnumerable<IDataElement> dataElements)
        {
            InsertDataElements(ItsActiveSession, dataElements);
        }
        #endregion

        #region Data Deletion

        public bool IsPlayingRecording()
        {
            return ItsDataStore.IsPlayingRecording();
        }

        #endregion

        #endregion

        #region private data retrieval functions

        /// <summary>
        /// Looks the id up in the map only, not the store; a hit publishes SessionMapChangedEvent
        /// while still inside the lock, and a miss sets the NULL marker without publishing.
        /// </summary>
        public void SetActiveSession(int sessionId)
        {
            lock(_the_locker)
            {
                foreach(ISessionInfo session in _sessionList)
                {
                    if(session.ItsKey == sessionId)
                    {
                        ItsActiveSession = session;
                        PublishNewSessionMap();
                        return;
                    }
                }

                ItsActiveSession = SweepDeviceSessionInfo.NULL;
            }
        }

        /// <summary>
        /// Mirror of SetActiveSession for the second slot, also publishing only when the id is
        /// found.
        /// </summary>
        public void SetInactiveSession(int sessionId)
        {
            lock(_the_locker)
            {
                foreach(ISessionInfo session in _sessionList)
                {
                    if(session.ItsKey == sessionId)
                    {
                        ItsInactiveSession = session;
                        PublishNewSessionMap();
                        return;
                    }
                }

                ItsInactiveSession = SweepDeviceSessionInfo.NULL;
            }
        }

        /// <summary>
        /// Exchanges the two slot references and announces ActiveSessionSwappedEvent; it takes no
        /// lock itself, and FinalizeSession calls it while holding _the_locker.
        /// </summary>
        private void
            _SwapActiveSessionStorage()
        {
            ISessionInfo temp = ItsActiveSession;
            ItsActiveSession = ItsInactiveSession;
            ItsInactiveSession = temp;
            _PublishActiveSessionSwappedEventFromSwapActiveSession();
        }

        private void
            _PublishActiveSessionSwappedEventFromSwapActiveSession()
        {
            _eventAggregator.GetEvent<ActiveSessionSwappedEvent>().Publish(new SessionStateContainer(ItsActiveSession, ItsInactiveSession));
        }

        /// <summary>
        /// Until this runs, swap and note events do not reach the handlers; TurnOff removes the
        /// subscriptions through the saved tokens.
        /// </summary>
        public void TurnOn()
        {
            RegisterForEvents();
        }

        public void TurnOff()
        {
            _UnregisterForEvents();
        }

        #endregion

    }
}
