using System;

namespace RalnoVan.Model.Events
{
    /// <summary>
    /// Describes one step of a data store's work (opening, saving, upgrading...) and how far it got.
    /// </summary>
    public class DataStoreStateEventArgs : EventArgs
    {
        /// <summary>
        /// The kind of work the data store is doing.
        /// </summary>
        public enum DataStoreActivity
        {
            New,
            Open,
            Opened,
            Save,
            Saved,
            CheckExportEntireDb,
            Upgrading,
            UpgradingDataStore,
            BackingUpDataStore,
            VerifyingDataStore
        }

        /// <summary>
        /// How far the work has come.
        /// </summary>
        public enum DataStoreActivityState
        {
            Clearing,
            Cleared,
            Working,
            Unwinding,
            InProgress,
            Complete,
            Failed
        }

        public DataStoreStateEventArgs(string message, DataStoreActivity activity, DataStoreActivityState state)
        {
            Message = message;
            Activity = activity;
            State = state;
        }

        /// <summary>
        /// Text shown with the state, e.g. the file name or the percent done.
        /// </summary>
        public string Message { get; private set; }

        public DataStoreActivity Activity { get; private set; }

        public DataStoreActivityState State { get; private set; }

        /// <summary>
        /// Builds the arguments for a state change that carries no message.
        /// </summary>
        public static DataStoreStateEventArgs CreateEventArgs(DataStoreActivity activity, DataStoreActivityState state)
        {
            return new DataStoreStateEventArgs(null, activity, state);
        }
    }
}
