using System;

namespace RalnoVan.Model.Persistence
{
/// <summary>
/// Event arguments for passing along DatabaseState.
/// </summary>
public class DatabaseStateEventArgs : EventArgs
    {
    #region Private Fields

    private DatabaseActivity mItsDatabaseActivity;
    private String mItsDescription;
    private DatabaseActivityState mItsDatabaseActivityState;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Constructor with message and database state.
    /// </summary>
    public DatabaseStateEventArgs(String message, DatabaseActivity activity, DatabaseActivityState state)
        : this(message, state)
        {
        Activity = activity;
        }

    /// <summary>
    /// Constructor with message and database state.
    /// </summary>
    public DatabaseStateEventArgs(String message, DatabaseActivityState state)
        {
        State = state;
        Message = message;
        }

    /// <summary>
    /// Constructor with database state and enum type.
    /// </summary>
    public DatabaseStateEventArgs(DatabaseActivity activity, DatabaseActivityState state)
        {
        State = state;
        Activity = activity;
        }

    #endregion Constructors

    #region Public Properties
    /// <summary>
    /// Get the database activity type.
    /// </summary>
    public DatabaseActivity Activity
        {
        get { return mItsDatabaseActivity; }
        private set { mItsDatabaseActivity = value; }
        }

    /// <summary>
    /// Get the message.
    /// </summary>
    public String Message
        {
        get { return mItsDescription; }
        private set { mItsDescription = value; }
        }

    /// <summary>
    /// Get the database activity status.
    /// </summary>
    public DatabaseActivityState State
        {
        get { return mItsDatabaseActivityState; }
        private set { mItsDatabaseActivityState = value; }
        }

    #endregion Public Properties

    #region Nested Types

    public enum DatabaseActivity
        {
        /// <summary>
        /// Database is being backed up.
        /// </summary>
        BackingUp,
        /// <summary>
        /// Database is being upgraded.
        /// </summary>
        Upgrading,
        /// <summary>
        /// Wifi portion of database is being upgraded.
        /// </summary>
        UpgradingWifi,
        /// <summary>
        /// WiSpy portion of database is being upgraded.
        /// </summary>
        UpgradingWiSpy,
        /// <summary> 
        /// Database is being loaded from disk.
        /// </summary>
        Loading,
        // The older status controller's names (026 DatabaseStateController): reading is loading; writing,
        // cleaning, cancelling and updating are raised by no built store.
        Writing = Loading + 1, Cleaning, Cancelling, Updating, Reading = Loading
        }

    /// <summary>
    /// Progress stage of the activity that is reported with it.
    /// </summary>
    public enum DatabaseActivityState
        {
        Started,
        Finished,
        Failed,
        InProgress,
        Waiting = Started, Error = Failed, Complete = Finished // the older status controller's names
        }

    #endregion
    }

/// <summary>
/// Exception to throw when a database cannot be used.
/// </summary>
public class InvalidDatabaseException : Exception
    {
    #region Private Fields

    private String mItsTitle;

    #endregion Private Fields

    #region Constructors

    public InvalidDatabaseException(String title, String messsage) : base(messsage)
        {
        Title = title;
        }

    /// <summary>
    /// Uses the shared InvalidDatabase text as the title, so callers pass only the detail message.
    /// </summary>
    public InvalidDatabaseException(String message)
        : this(MessageStrings.InvalidDatabase, message)
        {
        }

    #endregion Constructors

    #region Public Properties

    public String Title
        {
        get { return mItsTitle; }
        private set { mItsTitle = value; }
        }

    #endregion Public Properties
    }
}
