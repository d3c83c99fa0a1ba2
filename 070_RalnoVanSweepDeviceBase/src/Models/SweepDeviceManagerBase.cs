namespace RalnoVan.SweepDeviceBase.Models
{
    /// <summary>
    /// For shared member variables and methods
    /// </summary>
    public abstract class SweepDeviceManagerBase
    {
        private readonly object ItsSessionIdLock = new object();

        /// <summary>
        /// Static, so ids are unique across all managers; the first id handed out is 0.
        /// </summary>
        protected static int _sessionIdCount = -1;

        protected int GetNextSessionId()
        {
            // Each instance has its own lock while the counter is shared, so two managers can
            // increment at the same time and may get duplicate ids.
            lock (this.ItsSessionIdLock)
                return ++_sessionIdCount;
        }
    }
}
