using System;
using System.Collections.Generic;
using RalnoVan.Model.Events;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// IDataModel can be used to open a session for recording, or session
    /// for playing.
    /// </summary>
    public interface IDataModel
    {
        /// <summary>
        ///     Active Recording session.
        /// </summary>
        ISessionInfo ItsActiveSession
        {
            // Callers should expect this to change after SetActiveSession, FinalizeSession or a
            // data store state change; cache it only for the span of one operation.
            get;
        }

        /// <summary>
        /// the db connection
        /// </summary>
        IDataStore ItsDataStore { get; set; }

        /// <summary>
        ///     Inactive playback session.
        /// </summary>
        ISessionInfo ItsInactiveSession
        {
            // The inactive session is the playback side; the unified head and tail times consider
            // it together with the active session when both are loaded.
            get;
        }

        /// <summary>
        /// Given a session, this function creates that session in the database
        /// </summary>
        /// <param name="session">the session to create in the current open data store</param>
        /// <returns>the session object, with it's ItsKey set</returns>
        ISessionInfo CreateSession(ISessionInfo session);

        /// <summary>
        /// Delete a session and all of the data contained in the session.
        /// </summary>
        /// <param name="session">session to delete</param>
        void DeleteSession(ISessionInfo session);

        /// <summary>
        /// Returns the head time of whichever session is newest.
        /// Returns DateTime.MinValue if there are no sessions loaded.
        /// </summary>
        /// <returns>The most recent session head time or DateTime.minValue if no sessions</returns>
        DateTime GetUnifiedHeadTime();

        /// <summary>
        /// Returns the tail time of whichever session's tail comes first if there are two sessions.
        /// Returns DateTime.MinValue if there are no sessions loaded.
        /// </summary>
        /// <returns>The earliest tail time or DateTime.minValue if no sessions</returns>
        DateTime GetUnifiedTailTime();

        /// <summary>
        /// gets the time does between the most recent head time and the oldest tail time of all of the sessions in the data model
        /// </summary>
        /// <returns>the total time span of the data model</returns>
        TimeSpan GetActiveSessionTimeSpan();

        /// <summary>
        /// Return a list of ISessionInfos for each session in the database.
        /// </summary>
        IEnumerable<ISessionInfo> GetAllISessionInfo();

        /// <summary>
        /// retrieves the current tracking values from the data store
        /// </summary>
        /// <param name="fileName">the file name to use</param>
        /// <returns>a dictionary of features and their tracking codes for this data file</returns>
        IDictionary<string, string> GetFeatureManifest(string fileName);

        /// <summary>
        /// Quick way to know how much data is in the active session.
        /// </summary>
        /// <returns>the number of data elements in the active session</returns>
        int GetDataElementCountForActiveSession();

        /// <summary>
        /// Quick way to know how much data there is for a given session
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <returns>the number of data elements for this session</returns>
        int GetDataElementCountForSession(ISessionInfo session);

        /// <summary>
        /// Quick way to know if session has any data
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <returns>true if the session has any data</returns>
        bool SessionHasDataElements(ISessionInfo session);

        /// <summary>
        /// Quick way to know if the current session has any data
        /// </summary>
        /// <returns>true if the current session has any data</returns>
        bool ActiveSessionHasDataElements();

        /// <summary>
        /// Returns a collection of IDataElements for the given time window for the given session.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="tailTime">The low time</param>
        /// <param name="headTime">The high time</param>
        /// <returns>IEnumerable of IDataElements</returns>
        IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DateTime tailTime, DateTime headTime);

        /// <summary>
        /// Returns a collection of IDataElement for a given session
        /// </summary>
        /// <param name="session">the session to select the data from</param>
        /// <returns>an enumerable collection of IDataElement objects</returns>
        IEnumerable<IDataElement> GetDataElements(ISessionInfo session);

        /// <summary>
        /// Returns a collection of IDataElements that are between the given timestamps.
        /// </summary>
        /// <param name="tailTime">The low time</param>
        /// <param name="headTime">The high time</param>
        /// <returns>IEnumerable of IDataElements</returns>
        IEnumerable<IDataElement> GetDataElementsInActiveSession(DateTime tailTime, DateTime headTime);

        /// <summary>
        /// Returns datatime value for last date in session.
        /// </summary>
        DateTime GetSessionHeadTime(ISessionInfo session);

        /// <summary>
        /// Returns datetimevalue for the earliest date in session.
        /// </summary>
        DateTime GetSessionTailTime(ISessionInfo session);

        /// <summary>
        /// Returns a timespan to represent the time between the tail and head of the session.
        /// </summary>
        TimeSpan GetSessionTimeSpan(ISessionInfo session);

        /// <summary>
        /// Initialize all session members.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Writing inserted IDataElements to permanent storage for active sessions.
        /// </summary>
        /// <param name="session">session to insert the data into</param>
        /// <param name="dataElements">an enumerable list of IDataElement objects to insert into the loaded data model</param>
        void InsertDataElements(ISessionInfo session, IEnumerable<IDataElement> dataElements);

        /// <summary>
        /// Writing inserted IDataElements to permanent storage for active sessions.
        /// </summary>
        /// <param name="dataElements">an enumerable list of IDataElement objects to insert into the loaded data model</param>
        void InsertDataElementsInActiveSession(IEnumerable<IDataElement> dataElements);

        /// <summary>
        /// Returns true if the dataModel is playing a recording, but does not return
        /// true if there is more than one session to be detected.
        /// </summary>
        bool IsPlayingRecording();

        /// <summary>
        /// Rename an existing session to the new name.
        /// </summary>
        /// <param name="session">the session object with it's new name</param>
        void UpdateSessionName(ISessionInfo session);

        /// <summary>
        /// Update all values for an existing session. Use for updating Notes, SweepCount, Duration, etc.
        /// </summary>
        /// <param name="session">The ISession object containing the values to update</param>
        void UpdateSessionValues(ISessionInfo session);

        /// <summary>
        /// Event handler when the inactive session changes
        /// </summary>
        /// <param name="sender">the Data Store that trown the event</param>
        /// <param name="e">the DataStoreStateEventArgs containing the data to update the model</param>
        void DataStore_DataStoreStateChangedEvent(object sender, DataStoreStateEventArgs e);

        /// <summary>
        /// Sets the active session given an id
        /// </summary>
        /// <param name="sessionId">id of the session to make active</param>
        void SetActiveSession(int sessionId);

        /// <summary>
        /// Sets the inactive session given an id
        /// </summary>
        /// <param name="sessionId">id of the session to make inactive</param>
        void SetInactiveSession(int sessionId);

        /// <summary>
        /// Given the inactive session wasn't valid, find the first active session Id.
        /// </summary>
        /// <returns>a valid session Id</returns>
        int FindFirstValidSessionId();

        /// <summary>
        /// takes all of the sessions in the database and returns then as a dictionary with the primary key as the key, and the ISession object as the value
        /// </summary>
        /// <returns>a dictionary of all of the sessions in the database, with the primary key as the keys</returns>
        Dictionary<int, ISessionInfo> GetAllSessionsDictionary();

        /// <summary>
        /// gets an enumerator for the data before a given time based for a live session
        /// </summary>
        /// <param name="itsHeadTime">the time to start retrieving data from </param>
        /// <param name="itsSizeCap">the size cap to use to limit the number of rows to return.</param>
        /// <returns>an enumerable collection of data</returns>
        IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DateTime itsHeadTime, int itsSizeCap);

        /// <summary>
        /// gets an enumerator for the data before a given time based for a live session
        /// </summary>
        /// <param name="type">the datatype to return</param>
        /// <param name="itsHeadTime">the time to start retrieving data from </param>
        /// <param name="itsSizeCap">the size cap to use to limit the number of rows to return.</param>
        /// <returns>an enumerable collection of data</returns>
        IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DataElementType type,
                                                                                   DateTime itsHeadTime,
                                                                                   int itsSizeCap);

        /// <summary>
        /// used in the case of an external sweep 
        /// </summary>
        /// <param name="itsSessionId">the id of the session that will be finalized</param>
        /// <param name="deviceRemoved">true when the device has been removed, false if we are just changing sessions while the device remains connected</param>
        void FinalizeSession(int itsSessionId, bool deviceRemoved);

        /// <summary>
        /// Cleans up a session once it has been closed (manually or automatically)
        /// </summary>
        /// <param name="sessionInfo">the session</param>
        void TruncateSessionData(ISessionInfo sessionInfo);

        /// <summary>
        /// opens the data model stored at the given path
        /// </summary>
        /// <param name="dataModelPath">the path of the data to open</param>
        /// <returns>true if the data model was opened</returns>
        bool OpenDataModel(string dataModelPath);

        /// <summary>
        /// closes the currently open data model
        /// </summary>
        void CloseDataModel();
    }
}
