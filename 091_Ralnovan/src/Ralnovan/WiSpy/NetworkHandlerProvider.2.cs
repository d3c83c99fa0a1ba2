using Ralnovan.WiSpy;
namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Provider of network handlers
    /// </summary>
    public class NetworkHandlerProvider : HandlerProviderBase
    {
        /// <summary>
        /// Gets a instance of a handler for a specified device.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public override IDataHandler GetHandler(Device device)
        {
            IDataHandler handler = FindHandler(device);

            // Reuses a running handler for the same device Id rather than starting a second one.
            if (handler == null)
            {
                handler = CreateHandler(device);
            }

            return handler;
        }

        private IDataHandler CreateHandler(Device device)
        {
            IDataHandler handler = null;

            lock (_handlerList)
            {
                // Handler is started before being listed, under the lock, so a handler is never
                // listed unstarted.
                handler = new NetworkHandler(device);
                handler.Start();
                _handlerList.Add(handler);
            }

            return handler;
        }
    }
}
