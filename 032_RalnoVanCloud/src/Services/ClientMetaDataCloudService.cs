using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// Service for managing cloud metadata for Wi-Fi clients. Keeps track of client aliases,
    /// and export data to the cloud when instructed.
    /// </summary>
    [Export(typeof(IClientMetaDataCloudService))]
    public partial class ClientMetaDataCloudService : IClientMetaDataCloudService
    {
        /// <summary>
        /// EventAggregator reference
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        private readonly IWiFiCollectionsService _wiFiCollectionsService;

        /// <summary>
        /// Concurrent dictionary to hold client alias info
        /// </summary>
        internal ConcurrentDictionary<ulong, ClientCloudMetaData> MetaDataCache;

        /// <summary>
        /// Exports methods and defines imports
        /// </summary>
        [ImportingConstructor]
        public ClientMetaDataCloudService(IEventAggregator eventAggregator,
            IWiFiCollectionsService wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _wiFiCollectionsService = wiFiCollections;
            // The cache must exist before the subscription below, because the handler reads it as
            // soon as a client is added.
            InitializeClientDict();
            UpdateClientMetaData();
        }

        /// <summary>
        /// Creates a new client MetaData Cloud dict
        /// </summary>
        private void InitializeClientDict()
        {
            MetaDataCache = new ConcurrentDictionary<ulong, ClientCloudMetaData>();
        }

        /// <summary>
        /// Applies the stored cloud metadata to every client that gets added
        /// </summary>
        private void UpdateClientMetaData()
        {
            // The handler runs for every ClientAddedEvent, so names imported before a client
            // appears are applied when it is first added.
            _eventAggregator.GetEvent<ClientAddedEvent>().Subscribe(ApplyCloudMetaData);
        }

        /// <summary>
        /// Allows for importing of client aliases from a cloud update
        /// </summary>
        public void ImportCloudAliases(List<ClientCloudMetaData> metadataList)
        {
            // A null list is ignored, while a null entry inside the list is not checked.
            if (metadataList == null) return;

            var clientDict = _wiFiCollectionsService.ClientsDict;

            foreach (var cloudMetaData in metadataList)
            {
                // keep the cloud data if we don't have it yet
                if (!MetaDataCache.ContainsKey(cloudMetaData.Id))
                {
                    MetaDataCache.TryAdd(cloudMetaData.Id, cloudMetaData);
                }

                // only clients in our local client list get updated
                if (!clientDict.ContainsKey(cloudMetaData.Id)) continue;

                var client = clientDict[cloudMetaData.Id];
                if (client == null) continue;

                // The cloud alias overwrites any local alias, even when the cloud alias is empty.
                client.Alias = cloudMetaData.Alias;
                // A device type string with no matching constant sets the category to NOT_SET
                // rather than keeping the current category.
                client.DeviceCategory = GetDeviceCategory(cloudMetaData.DeviceType);
            }
        }

        /// <summary>
        /// Returns the cloud metadata of all clients that have an alias
        /// </summary>
        public List<ClientCloudMetaData> GetClientMetaData()
        {
            ClientCloudMetaData metaData = null;
            ClientCloudMetaData cachedMetaData = null;

            var clients = _wiFiCollectionsService.ClientsDict.Values.ToList();
            var cloudMetaData = new List<ClientCloudMetaData>();

            foreach (var client in clients)
            {
                // only clients with an alias are sent to the cloud
                if (string.IsNullOrEmpty(client.Alias)) continue;

                cachedMetaData = null;
                metaData = new ClientCloudMetaData(client.MacAddress.Value)
                {
                    ClientString = client.ClientString,
                    WirelessType = client.WirelessType,
                    DeviceType = client.DeviceCategory.ToString(),
                    Alias = client.Alias,
                    FirstSeen = client.FirstSeen,
                    LastSeen = client.LastSeen
                };

                // The cache is keyed by the raw MAC value, the same key used for ClientsDict
                // lookups and for the Id of the metadata built here.
                if (MetaDataCache.ContainsKey(client.MacAddress.Value))
                {
                    cachedMetaData = MetaDataCache[client.MacAddress.Value];
                }

                if (cachedMetaData != null)
                {
                    // Each list entry is freshly built from the live client, so only the sent flag
                    // carries over from the cache; a client with no cache entry keeps the flag's
                    // default.
                    metaData.IsSentToCloud = cachedMetaData.IsSentToCloud;
                }

                cloudMetaData.Add(metaData);
            }

            return cloudMetaData;
        }

        public void MarkAliasesSentToCloud(List<ClientCloudMetaData> metadataList)
        {
            foreach (var cloudMetaData in metadataList)
            {
                // The passed metadata replaces any existing entry, so its IsSentToCloud value is
                // recorded for every Id.
                MetaDataCache[cloudMetaData.Id] = cloudMetaData;
            }
        }

        /// <summary>
        /// When a client is added, apply the alias and device category we have stored for it
        /// </summary>
        private void ApplyCloudMetaData(IClientDetails client)
        {
            // Clients with no stored metadata keep whatever alias and category they were added
            // with.
            if (!MetaDataCache.ContainsKey(client.MacAddress.Value)) return;

            var clientCloudMetaData = MetaDataCache[client.MacAddress.Value];
            if (clientCloudMetaData == null) return;

            client.Alias = clientCloudMetaData.Alias;
            client.DeviceCategory = GetDeviceCategory(clientCloudMetaData.DeviceType);
        }

        /// <summary>
        /// Matching is an exact, case-sensitive string comparison; a null string matches no case
        /// and gives NOT_SET.
        /// </summary>
        private DeviceCategories GetDeviceCategory(String clientString)
        {
            switch (clientString)
            {
                case Constants.IPHONE_TEXT:
                    return DeviceCategories.IPHONE;
                case Constants.IPAD_TEXT:
                    return DeviceCategories.IPAD;
                case Constants.ANDROID_TEXT:
                    return DeviceCategories.ANDROID;
                case Constants.BLACKBERRY_TEXT:
                    return DeviceCategories.BLACKBERRY;
                case Constants.WINDOWS_PHONE_TEXT:
                    return DeviceCategories.WINDOWS_PHONE;
                case Constants.WIN_SURFACE_TABLET_TEXT:
                    return DeviceCategories.WINSURFACETABLET;
                case Constants.ZERO_CONFIG_TEXT:
                    return DeviceCategories.ZEROCONFIG;
                case Constants.MAC_TEXT:
                    return DeviceCategories.MAC;
                case Constants.WINDOWS_TEXT:
                    return DeviceCategories.WINDOWS;
            }

            return DeviceCategories.NOT_SET;
        }
    }
}
