namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Ends the Wi-Spy state subscription, once.
    /// </summary>
    public partial class ActiveWiSpyStateSynchronizer
    {
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (_wiSpyStateChangedEventSubscriptionToken != null)
            {
                _wiSpyStateChangedEventSubscriptionToken.Dispose();
                _wiSpyStateChangedEventSubscriptionToken = null;
            }
        }
    }
}
