using System.Collections.Generic;
using RalnoVan.Core;
using RalnoVan.Core.IO;
using System;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Keeps at most one data handler per device Id and stops, disposes and closes the device when
	/// one is removed.
	/// </summary>
	public class DeviceHandler : IDisposable
	{
		private List<IDataHandler> _handlerList = new List<IDataHandler>();
		private bool _disposed = false;

		#region Constructors/Destructors

		public DeviceHandler()
		{
		}

		#endregion

		#region Add/Remove Handler

		public void RemoveHandler(Device device)
		{
			IDataHandler handler = FindHandler(device);

			if (handler != null)
			{
				lock(_handlerList)
				{
					// Removed from the list first so lookups no longer find it while it is being
					// stopped.
					_handlerList.Remove(handler);
				}

				handler.Stop();

				IDisposable disposable = handler as IDisposable;

				if (disposable != null)
				{
					disposable.Dispose();
				}

				// The device is closed only after its handler has stopped writing.
				device.Close();
			}
		}

		public void CreateHandler(Device device)
		{
			lock(_handlerList)
			{
				// The lookup and add share one lock, so two calls for the same device cannot both
				// create a handler.
				IDataHandler handler = FindHandler(device);

				if (handler == null)
				{
					handler = new DataLogger(device);
					// Started before it is added; if Start throws, nothing is added.
					handler.Start();
					_handlerList.Add(handler);
				}
				else
				{
					throw new ApplicationException("Handler already exists for device: " + device.Name);
				}
			}
		}

		public void RemoveAll()
		{
			lock(_handlerList)
			{
				while (_handlerList.Count > 0)
				{
					// RemoveHandler removes index 0 each pass, so the loop ends once the list is
					// empty.
					RemoveHandler(_handlerList[0].Device);
				}
			}
		}

		public IDataHandler FindHandler(Device device)
		{
			return FindHandler(device.Id);
		}

		/// <summary>
		/// Returns null when no handler matches the id.
		/// </summary>
		public IDataHandler FindHandler(System.Guid id)
		{
			IDataHandler handler;

			lock(_handlerList)
			{
				handler = _handlerList.Find(delegate(IDataHandler handler1)
				{ return handler1.Device.Id.Equals(id); });
			}
			return handler;
		}
		#endregion

		#region Implement IDispose
		
		public void Dispose()
		{
			// Repeat calls have no further effect.
			if (!_disposed)
			{
				RemoveAll();
				_disposed = true;
			}
		}
		#endregion
	}
}
