using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The names NetworkGroup and WiFiCollections read radios, access points and the vendor list
    /// by, over the members they hold.
    /// </summary>
    public static class NetworkGroupNames
    {
        extension(IApRadioDetails radio)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidBackingDictionary => radio.ItsBssidCollection;

            /// <summary>The channel the radio is centred on (its channel information).</summary>
            public ChannelInfo ItsCentermostChannelInfo => radio.ItsChannelInfo;

            public ChannelBand ChannelBand => radio.ItsChannelInfo == null ? ChannelBand.Unknown : radio.ItsChannelInfo.ItsBand;

            public ConcurrentDictionary<ulong, IBssidDetails> ItsBssids => radio.ItsBssidCollection;

            public bool ContainsBssid(IBssidDetails bssid) => radio.ItsBssidCollection.ContainsKey(bssid.ItsMacAddress.Value);
        }

        /// <summary>
        /// The access point's g (2.4 GHz) and a (5 GHz) slots; the n slot of the older model is the
        /// 5 GHz one too.
        /// </summary>
        extension(IAccessPointDetails accessPoint)
        {
            public void AddG(IApRadioDetails radio) => accessPoint.ItsTwoFourGhzRadio = radio;

            public void AddA(IApRadioDetails radio) => accessPoint.ItsFiveGhzRadio = radio;

            public void AddN(IApRadioDetails radio) => accessPoint.ItsFiveGhzRadio = radio;
        }

        extension(Channel)
        {
            public static List<Channel> GetChannelsInBand(ChannelBand band, bool allChannels) => Channel.GetChannels(band, allChannels);
        }

        extension(IVendorGenerator vendorGenerator)
        {
            public string GetVendorNameFromMac(IMacAddress macAddress) => vendorGenerator.GetVendor(macAddress);
        }
    }
}
