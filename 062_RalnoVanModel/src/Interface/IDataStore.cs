using System;
using System.Collections.Generic;
using System.Drawing;
using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// Consumer of data, in a database format. Supports writing and reading.
    /// </summary>
    public partial interface IDataStore
    {
        /// <summary>
        /// gets the current path to the output data
        /// </summary>
        string ItsCurrentDataPath { get; }

        /// <summary>
        /// Datastores can be initialized multiple times.
        /// </summary>
        bool ItsDataStoreInitializedFlag { get; set; }

        /// <summary>
        /// a property that will get the live data full path name when asked
        /// </summary>
        string ItsLiveDataPath { get; set; }

        /// <summary>
        /// a property that will get the loaded data full path name when asked
        /// </summary>
        string ItsLoadedDataPath { get; set; }

        /// <summary>
        /// builds a list of dictionaries of all of the session values
        /// </summary>
        /// <returns>returns a list of dictionaries of all of the session values</returns>
        IList<IDictionary<string, object>> BuildSessionInfoDictionary();

        /// <summary>
        /// Deletes session from the database.
        /// </summary>
        /// <param name="session">the session to delete</param>
        void DeleteSession(ISessionInfo session);

        /// <summary>
        /// Deleting a single note from a session.
        /// </summary>
        /// <param name="session">Session that contains the Note</param>
        /// <param name="data">Note to remove</param>
        void DeleteNoteForSession(ISessionInfo session, Note data);

        /// <summary>
        /// The session has been completely rendered and it needs to be
        /// finished up; write the session PNG out and anything else.
        /// </summary>
        /// <param name="session">Sessionobject with the values to update</param>
        /// <param name="sessionImage">image of the final rendered session to save</param>
        void FinalizeSession(ISessionInfo session, Bitmap sessionImage);

        /// <summary>
        /// Gets all of the data stored on the session
        /// </summary>
        /// <param name="session">the session to display</param>
        /// <returns>a locking list of IDataElements from the session</returns>
        LockingList<IDataElement> GetAllDataForSession(ISessionInfo session);

        /// <summary>
        /// gets all of the data for a particular type of data element
        /// </summary>
        /// <param name="session">the warscan session</param>
        /// <param name="type">the datatype to </param>
        /// <returns>a list of the data specific to the session and type</returns>
        LockingList<IDataElement> GetAllDataForSession(ISessionInfo session, DataElementType type);

        /// <summary>
        /// retrieves the current tracking values from the database
        /// </summary>
        /// <param name="fileName">the file name to use, which was displayed on the log page</param>
        /// <returns>a dictionary of features and their tracking codes for this data file</returns>
        IDictionary<string, string> GetFeatureManifest(string fileName);

        /// <summary>
        /// Enumerates over DataElements in session for the given time span.
        /// </summary>
        /// <param name="session">the session to pull the data from</param>
        /// <param name="type">the type of data to pull from the session</param>
        /// <param name="tailTime">the beginning datetime to select.</param>
        /// <param name="headTime">the last datetime to select.</param>
        /// <returns>an enumerator that goes through the desired data</returns>
        IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DataElementType type, DateTime tailTime,
                                                      DateTime headTime);

        /// <summary>
        /// Enumerates over DataElements in session for the given time span.
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <param name="tailTime">the beginning datetime to select.</param>
        /// <param name="headTime">the last datetime to select.</param>
        /// <returns>an enumerator that goes through the desired data</returns>
        IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DateTime tailTime, DateTime headTime);

        /// <summary>
        /// Returns the number of data elements in a session.
        /// </summary>
        /// <param name="session">the session that should be queried for the data</param>
        /// <returns>a count of data values in the session</returns>
        int GetDataElementCountForSession(ISessionInfo session);

        /// <summary>
        /// returns true if the session has data elements
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <returns>true if the session has data</returns>
        bool SessionHasDataElements(ISessionInfo session);

        /// <summary>
        /// retrieves the database version from the temporary data store
        /// </summary>
        /// <param name="dataPath">the path to the data to query</param>
        /// <returns>the version number of the database it connected to (or to be connected to)</returns>
        string GetDataStoreVersion(string dataPath);

        /// <summary>
        /// Enumerates over a DataElement in a session for the given datetime value until the limit is met.
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <param name="type">the type of data to pull from the session</param>
        /// <param name="time">datetime value from which to start selecting records.</param>
        /// <param name="limit">the number of records to limit the result set to</param>
        /// <returns>an enumerator that goes through the desired data</returns>
        IEnumerable<IDataElement> GetLimitedDataAfterTime(ISessionInfo session, DataElementType type, DateTime time,
                                                          int limit);

        /// <summary>
        /// Enumerates over a DataElement in a session for the given datetime value until the limit is met.
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <param name="time">datetime value from which to start selecting records.</param>
        /// <param name="limit">the number of records to limit the result set to</param>
        /// <returns>an enumerator that goes through the desired data</returns>
        IEnumerable<IDataElement> GetLimitedDataAfterTime(ISessionInfo session, DateTime time, int limit);

        /// <summary>
        /// Enumerates over the DataElements in the session and gets a limited list of data of the session before the specified time
        /// </summary>
        /// <param name="session">the session to get the data from</param>
        /// <param name="type">the datatype to get out of the session</param>
        /// <param name="headTime">the enumerable </param>
        /// <param name="limit">the max number of values to return</param>
        /// <returns>An enumerable list of IDataElements that came before the specified timespan and are limited to the specified limit value</returns>
        IEnumerable<IDataElement> GetLimitedDataBeforeTime(ISessionInfo session, DataElementType type,
                                                           DateTime headTime, int limit);

        /// <summary>
        /// Enumerates over the DataElements in the session and gets a limited list of the dataset of all data (all data types) in the session before the specified time
        /// </summary>
        /// <param name="session">the session to get the data from</param>
        /// <param name="headTime">the datetime to start retreiving data from</param>
        /// <param name="limit">the max number of values to return</param>
        /// <returns>An enumerable list of IDataElements that came before the specified timespan and are limited to the specified limit value</returns>
        IEnumerable<IDataElement> GetLimitedDataBeforeTime(ISessionInfo session, DateTime headTime, int limit);

        /// <summary>
        /// Returns a session bitmap given the session database id.
        /// </summary>
        /// <param name="sessionId">session database ID to query</param>
        /// <returns>a bitmap if it is found</returns>
        Bitmap GetSessionBitmap(int sessionId);

        /// <summary>
        /// returns the timespan from the beginning of the session to the end of the session
        /// if there are no notes to indicate the beginning and end, the function returns 0
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <returns>the visible timespan of the session</returns>
        TimeSpan GetSessionDuration(ISessionInfo session);

        /// <summary>
        /// returns the ending time of a session based only on the last note
        /// returns min time if the session has no notes
        /// </summary>
        /// <param name="session">the session</param>
        /// <returns>the ending time</returns>
        DateTime GetSessionEndTime(ISessionInfo session);

        /// <summary>
        /// Returns the datetime value stored in a session, or DateTime.MinValue if there are none
        /// </summary>
        /// <param name="session">the session to query</param>
        /// <returns>the datetime value stored for the session</returns>
        DateTime GetSessionStartTime(ISessionInfo session);

        /// <summary>
        /// gets all of the notes associated with a given session
        /// </summary>
        /// <param name="session">the session to get the list of notes to</param>
        /// <returns>a list of notes for a session</returns>
        List<Note> GetNotesForSession(ISessionInfo session);

        /// <summary>
        /// Returns true if there is only one session; indicates a clean start.
        /// False otherwise.
        /// </summary>
        bool IsPlayingRecording();

        /// <summary>
        /// Logs data to the indicated session. The data must be added to a session in chronological order.
        /// </summary>
        /// <param name="session">the session to add the data to</param>
        /// <param name="data">the data value to log.</param>
        void LogDataForSession(ISessionInfo session, IEnumerable<IDataElement> data);

        /// <summary>
        /// Logging Note objects to the  session.
        /// </summary>
        /// <param name="session">the sessiont to add the note to</param>
        /// <param name="data">the note to log</param>
        void LogNoteForSession(ISessionInfo session, Note data);

        /// <summary>
        /// create a session in the database
        /// </summary>
        /// <param name="session">the session to record in the database</param>
        void CreateSession(ISessionInfo session);

        /// <summary>
        /// Update an existing session with a new name. Session object must be
        /// given since the ItsKey will be needed to do an SQL update statement.
        /// </summary>
        /// <param name="session">Session object with new name to update</param>
        void RenameSession(ISessionInfo session);

        /// <summary>
        /// Updates an existing session with a new bitmap.
        /// </summary>
        /// <param name="session">Session object with new bitmap to update</param>
        void UpdateSession(ISessionInfo session);

        /// <summary>
        /// Cleanup function to remove any extra data that shouldn't have been stored in the file (ex. for ambient recordings)
        /// </summary>
        void TruncateSessionData(ISessionInfo session);

        /// <summary>
        /// Verifies the temporary file in case it was corrupted.
        /// </summary>
        /// <param name="dataPath">path to the data</param>
        /// <returns>a bool value asserting that the integrity of the data file passes all checks</returns>
        bool VerifyDataStoreIntegrity(string dataPath);

        /// <summary>
        /// Switches data being logged from an alert.kishudb file that's been temporarily copied 
        /// </summary>
        void ReInitializeLiveDataStore();

        /// <summary>
        /// opens the data stored at the given path, creating it if it does not exist
        /// </summary>
        /// <param name="dataModelPath">the path of the data to open</param>
        /// <returns>true if the data was opened</returns>
        bool OpenDataModel(string dataModelPath);

        /// <summary>
        /// close the Database
        /// </summary>
        void Close();
    }
}
