namespace RalnoVan.WiPryCliWrapper
{
    public partial class WiPryClarityCliWrapper
    {
        /// <summary>
        /// Drops the callbacks, so no reading reaches a listener after the wrapper is disposed.
        /// </summary>
        public void Dispose()
        {
            WiPryConnectedCallbackHandler = null;
            WiPryDataReceivedCallbackHandler = null;
        }
    }
}
