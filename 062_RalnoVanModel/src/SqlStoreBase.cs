using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Base of the SQLite stores: holds the connection and the query helpers every store calls. A store
    /// overrides the parts of <see cref="IDataStore"/> it keeps; the rest refuse with NotSupportedException.
    /// </summary>
    public abstract class SqlStoreBase : IDataStore
    {
        protected IDataStoreConnection DbConnection { get; set; }

        public abstract string ItsCurrentDataPath { get; }

        public abstract bool ItsDataStoreInitializedFlag { get; set; }

        public abstract string ItsLiveDataPath { get; set; }

        public abstract string ItsLoadedDataPath { get; set; }

        #region Query helpers

        protected static DbDataReader ExecuteReader(IDataStoreConnection connection, string database, string query, IEnumerable<DbParameter> parameters)
        {
            return connection.GetReader(database, query, parameters?.ToList());
        }

        protected static object ExecuteScalar(IDataStoreConnection connection, string database, string query, IEnumerable<DbParameter> parameters)
        {
            return connection.ExecuteScalarQuery(database, query, parameters);
        }

        protected static int ExecuteScalarAsInt(IDataStoreConnection connection, string database, string query)
        {
            object value = connection.ExecuteScalarQuery(database, query);
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        protected static int ExecuteNonQuery(IDataStoreConnection connection, string database, string query, IEnumerable<DbParameter> parameters)
        {
            return connection.ExecuteNonQuery(database, query, parameters?.ToList());
        }

        #endregion

        /// <summary>
        /// Whether the file at the path is a database of this store; the base knows no schema.
        /// </summary>
        protected virtual bool TestForValidDatabase(string dataPath)
        {
            return false;
        }

        public virtual IList<IDictionary<string, object>> BuildSessionInfoDictionary() { throw NotKept(); }

        public virtual void DeleteSession(ISessionInfo session) { throw NotKept(); }

        public virtual void DeleteNoteForSession(ISessionInfo session, Note data) { throw NotKept(); }

        public virtual void FinalizeSession(ISessionInfo session, Bitmap sessionImage) { throw NotKept(); }

        public virtual LockingList<IDataElement> GetAllDataForSession(ISessionInfo session) { throw NotKept(); }

        public virtual LockingList<IDataElement> GetAllDataForSession(ISessionInfo session, DataElementType type) { throw NotKept(); }

        public virtual IDictionary<string, string> GetFeatureManifest(string fileName) { throw NotKept(); }

        public virtual IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DataElementType type, DateTime tailTime, DateTime headTime) { throw NotKept(); }

        public virtual IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DateTime tailTime, DateTime headTime) { throw NotKept(); }

        public virtual int GetDataElementCountForSession(ISessionInfo session) { throw NotKept(); }

        public virtual bool SessionHasDataElements(ISessionInfo session) { throw NotKept(); }

        public virtual string GetDataStoreVersion(string dataPath) { throw NotKept(); }

        public virtual IEnumerable<IDataElement> GetLimitedDataAfterTime(ISessionInfo session, DataElementType type, DateTime time, int limit) { throw NotKept(); }

        public virtual IEnumerable<IDataElement> GetLimitedDataAfterTime(ISessionInfo session, DateTime time, int limit) { throw NotKept(); }

        public virtual IEnumerable<IDataElement> GetLimitedDataBeforeTime(ISessionInfo session, DataElementType type, DateTime headTime, int limit) { throw NotKept(); }

        public virtual IEnumerable<IDataElement> GetLimitedDataBeforeTime(ISessionInfo session, DateTime headTime, int limit) { throw NotKept(); }

        public virtual Bitmap GetSessionBitmap(int sessionId) { throw NotKept(); }

        public virtual TimeSpan GetSessionDuration(ISessionInfo session) { throw NotKept(); }

        public virtual DateTime GetSessionEndTime(ISessionInfo session) { throw NotKept(); }

        public virtual DateTime GetSessionStartTime(ISessionInfo session) { throw NotKept(); }

        public virtual List<Note> GetNotesForSession(ISessionInfo session) { throw NotKept(); }

        public virtual bool IsPlayingRecording() { throw NotKept(); }

        public virtual void LogDataForSession(ISessionInfo session, IEnumerable<IDataElement> data) { throw NotKept(); }

        public virtual void LogNoteForSession(ISessionInfo session, Note data) { throw NotKept(); }

        public virtual void CreateSession(ISessionInfo session) { throw NotKept(); }

        public virtual void RenameSession(ISessionInfo session) { throw NotKept(); }

        public virtual void UpdateSession(ISessionInfo session) { throw NotKept(); }

        public virtual void TruncateSessionData(ISessionInfo session) { throw NotKept(); }

        public virtual bool VerifyDataStoreIntegrity(string dataPath) { throw NotKept(); }

        public virtual bool OpenDataModel(string dataModelPath) { throw NotKept(); }

        public virtual void ReInitializeLiveDataStore() { throw NotKept(); }

        /// <summary>Whether the store has a connection with its data file open.</summary>
        public virtual bool IsOpen()
        {
            return DbConnection != null && !DbConnection.IsClosed;
        }

        /// <summary>Closes the connection, if the store has one.</summary>
        public virtual void Close()
        {
            DbConnection?.CloseConnection();
        }

        private NotSupportedException NotKept()
        {
            return new NotSupportedException(GetType().Name + " does not keep this data");
        }
    }
}
