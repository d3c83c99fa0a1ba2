/*
 * Keeps a shared list of data handlers, each found by matching its Device.Id, and subclasses
 * create handlers through GetHandler. Removing a handler takes it out of the list under a lock,
 * then stops it, disposes it if it is IDisposable, and closes its device.
 */
using System;
using System.Collections.Generic;

namespace Ralnovan.WiSpy
{
	public abstract class HandlerProviderBase : IDisposable
	{
		public HandlerProviderBase() { }


		public abstract IDataHandler GetHandler(Device device);
		public void RemoveHandler(Device device) {
			IDataHandler existingHandler = FindHandler(device);

			if (null != existingHandler) {
                lock (_handlerList) {
                    _handlerList.Remove(existingHandler);
                }
				existingHandler.Stop();

				IDisposable disposableHandler = existingHandler as IDisposable;
				if (null != disposableHandler) {
					disposableHandler.Dispose();
				}
				device.Close();
			}
		}

		public void RemoveAll() {
            lock (_handlerList) {
                // Each pass removes the entry at index 0, because FindHandler returns the first
                // handler whose Id matches it, so the list shrinks until it is empty.
                while (_handlerList.Count > 0) {
                    RemoveHandler(_handlerList[0].Device);
                }
            }
		}

		protected IDataHandler FindHandler(Device device) {
            lock (_handlerList) {
                return _handlerList.Find(delegate(IDataHandler handler) {
                    return handler.Device.Id.Equals(device.Id);
                });
            }
		}

		public void Dispose() 
		{
			if (! _disposed) 
			{
				RemoveAll();
				_disposed = true;
			}
		}

		protected bool _disposed = false;
		protected List<IDataHandler> _handlerList = new List<IDataHandler>();
	}
}
