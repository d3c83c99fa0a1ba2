namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Ends the subscription held in token.
    /// </summary>
    public partial class ChannelStateSynchronizer
    {
        public void Dispose()
        {
            if (token != null)
            {
                token.Dispose();
                token = null;
            }
        }
    }
}
