namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Ends the Wi-Spy state subscription.
    /// </summary>
    public partial class ActiveWiSpyStateSynchronizer
    {
        public void Dispose()
        {
            if (_itsSubscriptionToken != null)
            {
                _itsSubscriptionToken.Dispose();
                _itsSubscriptionToken = null;
            }
        }
    }
}
