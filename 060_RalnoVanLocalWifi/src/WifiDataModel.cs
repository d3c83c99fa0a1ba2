using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Local.Wifi
{
    /// <summary>
    /// A read-mostly data model over the "Wifi" data store. Many session operations throw
    /// NotSupportedException.
    /// </summary>
    public class WifiDataModel : IDataModel
    {
        private RegisteredEventHandler<DataStoreStateEventArgs> _dataStoreStateChangeEvent =
            new RegisteredEventHandler<DataStoreStateEventArgs>();

        public RegisteredEventHandler<DataStoreStateEventArgs> DataStoreStateChangeEvent
        {
            get { return _dataStoreStateChangeEvent; }
        }

        #region Private Properties

        private ISessionInfo _activeSession;
        private IDataStore _dataStore;
        private ISessionInfo _inactiveSession;

        /// <summary>
        ///     A handle on the "currently active" session. This should be the session used by default (if not explicitly
        ///     referenced)
        /// </summary>
        public ISessionInfo ItsActiveSession
        {
            get { return _activeSession; }
            private set { _activeSession = value; }
        }

        #endregion Private Properties

        public DataElementType ItsDataElementType
        {
            get { return DataElementType.Wifi; }
        }

        /// <summary>
        ///     The IDataStore instance passed in during construction
        /// </summary>
        public IDataStore ItsDataStore
        {
            get { return _dataStore; }
            set { _dataStore = value; }
        }

        /// <summary>
        ///     A handle on the non-active session
        /// </summary>
        public ISessionInfo ItsInactiveSession
        {
            get { return _inactiveSession; }

            private set { _inactiveSession = value; }
        }

        #region Constructor

        /// <summary>
        ///     Constructs a data model around the given IDataStore.
        /// </summary>
        public WifiDataModel([Named("Wifi")] IDataStore dataStore)
        {
            // Both sessions start as the Null session, not null, so calls that use the active
            // session before one is chosen get a defined object.
            ItsActiveSession = WifiSessionInfo.Null;
            ItsInactiveSession = WifiSessionInfo.Null;
            ItsDataStore = dataStore;
        }

        #endregion Constructor

        #region Public Methods

        public ISessionInfo CreateSession(ISessionInfo session)
        {
            throw new NotSupportedException("Not implemented for raw data.");
        }

        public void DeleteSession(ISessionInfo session)
        {
            throw new NotSupportedException("Session deletion is not supported.");
        }

        /// <summary>
        ///     Returns the head timestamp use for all data series for a given session
        /// </summary>
        /// <returns></returns>
        public DateTime GetUnifiedHeadTime()
        {
            return GetSessionHeadTime(ItsActiveSession);
        }

        /// <summary>
        ///     Returns the tail timestamp use for all data series for a given session
        /// </summary>
        /// <returns></returns>
        public DateTime GetUnifiedTailTime()
        {
            return GetSessionTailTime(ItsActiveSession);
        }

        /// <summary>
        ///     Returns the time captured by the active session.
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetActiveSessionTimeSpan()
        {
            return GetSessionTimeSpan(ItsActiveSession);
        }

        /// <summary>
        ///     Finds all ISessionInfos in the data model
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ISessionInfo> GetAllISessionInfo()
        {
            // Every row must have "Id" as an int, "CreatedAt" and "StartTime" as a DateTime. A
            // missing key throws KeyNotFoundException, and a wrong type throws
            // InvalidCastException.
            IList<IDictionary<string, object>> dictionaries = ItsDataStore.BuildSessionInfoDictionary();

            IList<ISessionInfo> allISessionInfo = new List<ISessionInfo>();
            foreach (IDictionary<string, object> dict in dictionaries)
            {
                WifiSessionInfo sessionInfo = new WifiSessionInfo((int)dict["Id"]);
                // The session name is the text of the creation value, so its format depends on the
                // current culture.
                string name = dict["CreatedAt"].ToString();
                sessionInfo.ItsName = name;
                sessionInfo.ItsStartTime = (DateTime)dict["StartTime"];
                sessionInfo.Initialize();
                // The duration is fetched from the store separately for each session, which means
                // one extra store call per row.
                sessionInfo.ItsDuration = ItsDataStore.GetSessionDuration(sessionInfo);
                allISessionInfo.Add(sessionInfo);
            }
            return allISessionInfo;
        }

        /// <summary>
        ///     Retrieves the feature manifiest from the specified filename
        /// </summary>
        /// <param name="fileName">The name of the database file that the feature manifest is being retrieved from.</param>
        /// <returns>Returns a dictionary containing the feature manifest, or null if the file did not contain one.</returns>
        public IDictionary<string, string> GetFeatureManifest(string fileName)
        {
            // Any exception from the store becomes a null result, so callers cannot tell a failed
            // read from a file with no manifest.
            try
            {
                return ItsDataStore.GetFeatureManifest(fileName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public int GetDataElementCountForActiveSession()
        {
            // A closed store reports 0 instead of throwing, the same answer as an open store with
            // an empty session.
            if (ItsDataStore.IsOpen() == false)
            {
                return 0;
            }
            return ItsDataStore.GetDataElementCountForSession(ItsActiveSession);
        }

        public int GetDataElementCountForSession(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Returns true if there are data elements present within the session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public bool SessionHasDataElements(ISessionInfo session)
        {
            return ItsDataStore.SessionHasDataElements(session);
        }

        /// <summary>
        ///     Returns true if there are data elements present within the active session.
        /// </summary>
        /// <returns></returns>
        public bool ActiveSessionHasDataElements()
        {
            return SessionHasDataElements(ItsActiveSession);
        }

        /// <summary>
        ///     Returns all of the data elerments in the active session bounded by an earliest timestamp and latest timestamp.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DateTime tailTime, DateTime headTime)
        {
            // Always queries the active session; the session argument is ignored.
            return ItsDataStore.GetDataBetweenTimes(ItsActiveSession, tailTime, headTime);
        }

        /// <summary>
        ///     Returns all of the data elerments in the active session for a specified type bounded by an earliest timestamp and
        ///     latest timestamp.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DataElementType type, DateTime tailTime, DateTime headTime)
        {
            // Always queries the active session here as well, ignoring the session argument.
            return ItsDataStore.GetDataBetweenTimes(ItsActiveSession, type, tailTime, headTime);
        }

        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DataElementType type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Returns all of the data elements in the active session bounded by an ealiest timestamp and latest timestamp.
        /// </summary>
        /// <param name="tailTime"></param>
        /// <param name="headTime"></param>
        /// <returns></returns>
        public IEnumerable<IDataElement> GetDataElementsInActiveSession(DateTime tailTime, DateTime headTime)
        {
            return GetDataElements(ItsActiveSession, tailTime, headTime);
        }

        /// <summary>
        ///     Returns all of the data elements in the active session for a specified type bounded by an earliest timestamp and a
        ///     latest timestamp.
        /// </summary>
        /// <param name="tailTime"></param>
        /// <param name="headTime"></param>
        /// /// <param name="type"></param>
        /// <returns></returns>
        public IEnumerable<IDataElement> GetDataElementsInActiveSession(DataElementType type, DateTime tailTime, DateTime headTime)
        {
            return GetDataElements(ItsActiveSession, type, tailTime, headTime);
        }

        /// <summary>
        ///     Returns the latest time from all dataElements in a given session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public DateTime GetSessionHeadTime(ISessionInfo session)
        {
            return ItsDataStore.GetSessionEndTime(session);
        }

        /// <summary>
        ///     Returns the earliest time from all dataElements in a given session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public DateTime GetSessionTailTime(ISessionInfo session)
        {
            return ItsDataStore.GetSessionStartTime(session);
        }

        /// <summary>
        ///     Returns the total timespan of the session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public TimeSpan GetSessionTimeSpan(ISessionInfo session)
        {
            return ItsDataStore.GetSessionDuration(session);
        }

        public void Initialize()
        {
            throw new NotSupportedException();
        }

        public void UpdateSessionValues(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public void DataStore_DataStoreStateChangedEvent(object sender, DataStoreStateEventArgs e)
        {
            DataStoreStateChangeEvent.Handle(sender, e);
        }

        public void InsertDataElements(ISessionInfo session, IEnumerable<IDataElement> dataElements)
        {
            // Inserts into a closed store are dropped silently.
            if (ItsDataStore.IsOpen() == false)
            {
                return;
            }
            ItsDataStore.LogDataForSession(session, dataElements);
        }

        /// <summary>
        ///     Inserts data elements into the active session.
        /// </summary>
        /// <param name="dataElements"></param>
        public void InsertDataElementsInActiveSession(IEnumerable<IDataElement> dataElements)
        {
            InsertDataElements(ItsActiveSession, dataElements);
        }

        public bool IsPlayingRecording()
        {
            return ItsDataStore.IsPlayingRecording();
        }

        public void UpdateSessionName(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public void SetActiveSession(int sessionId)
        {
            // Reads every session from the store, including one duration call per session, just to
            // find a single key.
            foreach (ISessionInfo session in GetAllISessionInfo())
            {
                if (session.ItsKey == sessionId)
                {
                    ItsActiveSession = session;
                    return;
                }
            }
            //If our session isnt found, default to the first session.
            ItsActiveSession = GetAllISessionInfo().FirstOrDefault();
        }
        public void SetInactiveSession(int sessionId)
        {
            throw new NotSupportedException();
        }

        public int FindFirstValidSessionId()
        {
            throw new NotSupportedException();
        }

        public Dictionary<int, ISessionInfo> GetAllSessionsDictionary()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DateTime itsHeadTime, int itsSizeCap)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DataElementType type, DateTime itsHeadTime, int itsSizeCap)
        {
            throw new NotSupportedException();
        }

        public void FinalizeSession(int itsSessionId, bool deviceRemoved)
        {
            throw new NotSupportedException();
        }

        public void TruncateSessionData(ISessionInfo sessionInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The result of Open is passed straight back to the caller. State-change events are not
        /// raised here.
        /// </summary>
        public bool OpenDataModel(string dataModelPath)
        {
            return ItsDataStore.OpenDataModel(dataModelPath);
        }

        public void CloseDataModel()
        {
            ItsDataStore.Close();
        }

        #endregion Public Methods
    }
}
