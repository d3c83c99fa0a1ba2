using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
    /// <summary>
    /// What the older alias services (AccessPointMetaDataCloudService) keep with an alias that this
    /// model has no field for: the SSID and site aliases given to the access point, and whether its
    /// SSID has been filled in once. None of it is sent.
    /// </summary>
    public partial class BssidMetaData
    {
        [JsonIgnore]
        public string SsidAlias { get; set; }

        [JsonIgnore]
        public string SiteAlias { get; set; }

        [JsonIgnore]
        public bool IsSsidUpdated { get; set; }
    }

    /// <summary>
    /// The older names the alias services (AccessPointMetaDataCloudService, ApMetaDataFileCacheService)
    /// use for the fields of the alias models: the BSSID is the MAC as a number, the SSID the broadcast
    /// name, and an alias read from the cloud is the one that is synced.
    /// </summary>
    public static class BssidMetaDataOlderNames
    {
        extension(BssidMetaData metaData)
        {
            public ulong Bssid { get => metaData.ItsMacAddressUlongValue; set => metaData.ItsMacAddressUlongValue = value; }
            public ulong BSSID { get => metaData.ItsMacAddressUlongValue; set => metaData.ItsMacAddressUlongValue = value; }
            public long? Id => metaData.ItsId;
            public string ApAlias { get => metaData.ItsAlias; set => metaData.ItsAlias = value; }
            public string Alias { get => metaData.ItsAlias; set => metaData.ItsAlias = value; }
            public string Ssid { get => metaData.ItsBroadcastName; set => metaData.ItsBroadcastName = value; }
            public string SSID { get => metaData.ItsBroadcastName; set => metaData.ItsBroadcastName = value; }
            public string Model { get => metaData.ItsModel; set => metaData.ItsModel = value; }
            public string Vendor { get => metaData.ItsVendor; set => metaData.ItsVendor = value; }
            public bool IsSynced => metaData.ItsFromCloudFlag;
        }

        extension(BssidMetaDataCollection collection)
        {
            public List<BssidMetaData> Aliases => collection.ItsBssidMetaDatas;

            public void AddRange(IEnumerable<BssidMetaData> aliases) => collection.ItsBssidMetaDatas.AddRange(aliases);
        }

        extension(ApAliasResponse response)
        {
            public List<BssidMetaData> Aliases => response.ItsBssidMetaDatas;
        }
    }
}
