/*
 * Disposable watcher that raises added and removed events with T payloads and lists its enumerated
 * sweep devices.
 */
using System;
using System.Collections.Generic;
   using RalnoVan.WiSpy.Models;

   namespace RalnoVan.WiSpy.Interfaces
{
    public interface IDeviceMonitor<T> : IDisposable
    {
        event EventHandler<EventPayload<T>> DeviceRemovedEventHandler;

        event EventHandler<EventPayload<T>> DeviceAddedEventHandler;

        List<ISweepDevice> ItsEnumeratedDevices { get; }

        /// <summary>
        /// configs defaults to null, so callers may leave out the settings.
        /// </summary>
        void Start(IDeviceFilter deviceFilter, Dictionary<string, object> configs = null);

        void Stop();
    }
}
