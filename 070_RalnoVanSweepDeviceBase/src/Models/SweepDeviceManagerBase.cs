namespace RalnoVan.SweepDeviceBase.Models
{
    /// <summary>
    /// For shared member variables and methods
    /// </summary>
    public abstract class SweepDeviceManagerBase
    {
        private static readonly object ItsSessionIdLock = new object();

        /// <summary>
        /// Static, so ids are unique across all managers; the first id handed out is 0.
        /// </summary>
        protected static int _sessionIdCount = -1;

        protected int GetNextSessionId()
        {
            // The lock is shared like the counter, so managers increment one at a time.
            lock (ItsSessionIdLock)
                return ++_sessionIdCount;
        }
    }
}
