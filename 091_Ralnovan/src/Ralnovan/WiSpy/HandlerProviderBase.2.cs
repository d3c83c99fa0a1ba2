using System;
using System.Collections.Generic;
using Ralnovan.WiSpy;


namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Provides methods to lookup and create handlers based on Device references.
    /// </summary>
    public abstract class HandlerProviderBase : IDisposable
    {
        #region PROTECTED FIELDS
        
        protected bool _disposed = false;

        #endregion

        /// <summary>
        /// **Gets** a handler that can service the passed in device. 
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public abstract IDataHandler GetHandler(Device device);

        #region PROTECTED MEMBERS
        
        protected List<IDataHandler> _handlerList = new List<IDataHandler>();

        #endregion

        /// <summary>
        /// **Removes** the handler for a device.
        /// </summary>
        /// <param name="device"></param>
        public void RemoveHandler(Device device)
        {
            // Lookup is by device Id, so a different Device object with the same Id removes the
            // same handler.
            IDataHandler handler = FindHandler(device);
            if (handler != null)
            {
                // The lock is released before Stop and Dispose so slow shutdown does not block
                // other lookups.
                lock (_handlerList)
                {
                    _handlerList.Remove(handler);
                }

                handler.Stop();
                IDisposable disposable = handler as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                // The device is closed only after its handler has stopped.
                device.Close();
            }
        }

        /// <summary>
        /// **Removes** all the handlers from this HandlerProvider
        /// </summary>
        public void RemoveAll()
        {
            lock (_handlerList)
            {
                // Each call removes index 0, so the loop ends when the list is empty; the lock is
                // re-entrant, so RemoveHandler's inner lock does not deadlock.
                while (_handlerList.Count > 0)
                {
                    RemoveHandler(_handlerList[0].Device);
                }
            }
        }

        /// <summary>
        /// **Finds** a handler that can service a specified device. 
        /// </summary>
        /// <param name="device"></param>
        /// <returns>Null if a matching handler is not found; otherwise, the matching handler is returned.</returns>
        protected IDataHandler FindHandler(Device device)
        {
            IDataHandler handler;

            lock (_handlerList)
            {
                handler = _handlerList.Find(
                delegate(IDataHandler handler2)
                {
                    return handler2.Device.Id.Equals(device.Id);
                }
                );
            }

            return handler;
        }   

        #region IDisposable Members

        /// <summary>
        /// Implements the Dispose pattern; removes all handlers and closes their devices.
        /// </summary>
        public void Dispose()
        {
            // The flag makes a second Dispose do nothing.
            if (!_disposed)
            {
                RemoveAll();
                _disposed = true;
            }
        }

        #endregion
    }
}
