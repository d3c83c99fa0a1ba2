namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// The active and the inactive session of a data model at the moment its session map changed.
    /// </summary>
    public class SessionStateContainer
    {
        public SessionStateContainer(ISessionInfo activeSession, ISessionInfo inactiveSession)
        {
            ItsActiveSession = activeSession;
            ItsInactiveSession = inactiveSession;
        }

        public ISessionInfo ItsActiveSession { get; }

        public ISessionInfo ItsInactiveSession { get; }
    }
}
