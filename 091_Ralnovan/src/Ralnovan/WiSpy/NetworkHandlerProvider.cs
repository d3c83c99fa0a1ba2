/*
 * Returns the data handler for a device, reusing one the base class already tracks and otherwise
 * creating, starting and registering a new NetworkHandler.
 */
namespace Ralnovan.WiSpy
{
    public class NetworkHandlerProvider:HandlerProviderBase
    {
        public override IDataHandler GetHandler(Device device)
        {
            IDataHandler handler = base.FindHandler(device);
            if (handler == null)
            {
                handler = this.CreateHandler(device);
            }
            return handler;
        }
        private IDataHandler CreateHandler(Device device)
        {
            IDataHandler handler = null;
            // Adding under the lock on _handlerList keeps this change from overlapping other code
            // that locks the same list. The handler is already started when it appears there.
            lock (this._handlerList)
            {
                handler = new NetworkHandler(device);
                handler.Start();
                this._handlerList.Add(handler);
            }
            return handler;
        }
    }
}
