using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Networking.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// The older names the local network's discovery services call the built client, its categories and the network's
    /// collections by; what the built client has no field for (its discovery details, the name it broadcasts) is kept
    /// beside it.
    /// </summary>
    internal static class NetworkDiscoveryOlderNames
    {
        private static readonly ConditionalWeakTable<IClientDetails, DiscoveryDetails> DiscoveryDetailsOfClients = new ConditionalWeakTable<IClientDetails, DiscoveryDetails>();
        private static readonly ConditionalWeakTable<IClientDetails, StrongBox<string>> BroadcastNamesOfClients = new ConditionalWeakTable<IClientDetails, StrongBox<string>>();

        extension(IClientDetails client)
        {
            public DeviceCategories Category
            {
                get => client.ItsDeviceCategory;
                set => client.ItsDeviceCategory = value;
            }

            public string Model
            {
                get => client.DeviceMakeModel;
                set => client.DeviceMakeModel = value;
            }

            public string BroadcastName
            {
                get => BroadcastNamesOfClients.GetValue(client, c => new StrongBox<string>()).Value;
                set => BroadcastNamesOfClients.GetValue(client, c => new StrongBox<string>()).Value = value;
            }

            public DiscoveryDetails DiscoveryDetails => DiscoveryDetailsOfClients.GetValue(client, c => new DiscoveryDetails());
        }

        extension(DeviceCategories)
        {
            public static DeviceCategories Networking => DeviceCategories.NetworkInfrastructure;

            public static DeviceCategories Mobile => DeviceCategories.Phone;
        }

        extension(INetworkCollections collections)
        {
            /// <summary>
            /// Whether the network's collection holds a client at the address.
            /// </summary>
            public bool DeviceExistsInNetwork(string ipAddress) => ipAddress != null && collections.ItsNetworkClientCollection.ContainsKey(ipAddress);

            public IClientDetails GetMatchedDevice(string ipAddress)
            {
                return ipAddress != null && collections.ItsNetworkClientCollection.TryGetValue(ipAddress, out IClientDetails client) ? client : null;
            }

            /// <summary>
            /// Keeps the client of the MAC address at the IP address in the network's collection.
            /// </summary>
            public void RegisterNetworkAddress(string ipAddress, IMacAddress macAddress) => collections.GetNetworkClient(ipAddress, macAddress);

            /// <summary>
            /// The client at the address, null when the collection has none.
            /// </summary>
            public IClientDetails GetClient(string ipAddress) => collections.GetMatchedDevice(ipAddress);

            /// <summary>
            /// Whether no client of the collection is at the address yet.
            /// </summary>
            public bool IsNewDevice(string ipAddress) => !collections.DeviceExistsInNetwork(ipAddress);

            /// <summary>
            /// A device found at the address (through the address table): its client joins the collection.
            /// </summary>
            public void DeviceClicked(string ipAddress, IMacAddress macAddress) => collections.GetNetworkClient(ipAddress, macAddress);

            /// <summary>
            /// This computer's side of the network.
            /// </summary>
            public LocalNetworkInfo NetworkInfo => new LocalNetworkInfo();
        }

        extension(IWiFiCollectionsService wiFiCollections)
        {
            /// <summary>
            /// The clients seen so far, keyed by their MAC address.
            /// </summary>
            public ConcurrentDictionary<ulong, IClientDetails> GetSeenDeviceDictionary() => wiFiCollections.ItsClientCollection;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : default(TValue);
        }
    }
}
