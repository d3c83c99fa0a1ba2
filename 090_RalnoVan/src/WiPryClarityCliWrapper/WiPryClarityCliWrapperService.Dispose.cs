namespace RalnoVan.WiPryClarityCliWrapper
{
    public partial class WiPryClarityCliWrapperService
    {
        /// <summary>
        /// Drops the callbacks, so no reading reaches a listener after the service is disposed.
        /// </summary>
        public void Dispose()
        {
            WiPryConnectedCallbackHandler = null;
            WiPryDataReceivedCallbackHandler = null;
        }
    }
}
