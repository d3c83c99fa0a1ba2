using System;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
    /// <summary>
    /// What the older client service (ClientMetaDataCloudService) copies from a client into its
    /// metadata that this model has no field for. None of it is sent.
    /// </summary>
    public partial class ClientCloudMetaData
    {
        [JsonIgnore]
        public string ClientString { get; set; }

        [JsonIgnore]
        public string WirelessType { get; set; }

        [JsonIgnore]
        public DateTime FirstSeen { get; set; }

        [JsonIgnore]
        public DateTime LastSeen { get; set; }
    }

    /// <summary>
    /// The older names the client service uses for the fields of the client model: its id is the
    /// client's MAC as a number (the key of its cache), its device type the device category.
    /// </summary>
    public static class ClientCloudMetaDataOlderNames
    {
        extension(ClientCloudMetaData metaData)
        {
            public ulong Id => metaData.ItsMacAddressUlongValue;
            public string Alias { get => metaData.ItsAlias; set => metaData.ItsAlias = value; }
            public string DeviceType { get => metaData.ItsDeviceCategory; set => metaData.ItsDeviceCategory = value; }
            public bool IsSentToCloud { get => metaData.ItsHasSentSignatureToCloudFlag; set => metaData.ItsHasSentSignatureToCloudFlag = value; }
        }
    }
}
