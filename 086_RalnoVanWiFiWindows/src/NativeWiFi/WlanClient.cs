using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Windows.NativeWiFi
{
    /// <summary>
    /// The WLAN adapters of this machine, over the ManagedWifi adapter host. An adapter that
    /// leaves is announced in NetworkAdapterRemovedEvent.
    /// </summary>
    public class WlanClient
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ManagedWifi.WlanClient _client = new ManagedWifi.WlanClient();
        private readonly Dictionary<Guid, WlanInterface> _interfaces = new Dictionary<Guid, WlanInterface>();

        public WlanClient(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _client.InterfaceRemovedEvent.ItsEvent += OnInterfaceRemoved;
        }

        /// <summary>
        /// The adapters plugged in now, by GUID; an adapter keeps its WlanInterface while it stays.
        /// </summary>
        public Dictionary<Guid, WlanInterface> Interfaces
        {
            get
            {
                lock (_interfaces)
                {
                    ManagedWifi.WlanInterface[] present = _client.Interfaces;
                    foreach (Guid gone in _interfaces.Keys.Where(g => present.All(p => p.InterfaceGuid != g)).ToList())
                    {
                        _interfaces.Remove(gone);
                    }
                    foreach (ManagedWifi.WlanInterface adapter in present.Where(p => !_interfaces.ContainsKey(p.InterfaceGuid)))
                    {
                        _interfaces.Add(adapter.InterfaceGuid, new WlanInterface(adapter));
                    }
                    return new Dictionary<Guid, WlanInterface>(_interfaces);
                }
            }
        }

        private void OnInterfaceRemoved(object sender, ManagedWifi.InterfaceNotificationEventsArgs e)
        {
            ManagedWifi.WlanInterface adapter = sender as ManagedWifi.WlanInterface;
            if (adapter == null)
            {
                return;
            }
            lock (_interfaces)
            {
                _interfaces.Remove(adapter.InterfaceGuid);
            }
            _eventAggregator.GetEvent<NetworkAdapterRemovedEvent>().Publish(new NetworkAdapterInfo { ItsGuid = adapter.InterfaceGuid, ItsAdapterName = adapter.InterfaceDescription });
        }
    }
}
