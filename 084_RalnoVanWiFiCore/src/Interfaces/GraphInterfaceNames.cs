using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The names the 066 network graphs read the Wi-Fi detail interfaces by, over the members
    /// they hold.
    /// </summary>
    public static class GraphInterfaceNames
    {
        extension(IApRadioDetails radio)
        {
            public ChannelInfo RadioInfo => radio.ItsChannelInfo;
            public int? ChannelNumber => radio.ItsChannelInfo?.ItsChannel == null ? (int?)null : (int)radio.ItsChannelInfo.ItsChannelNumber;
            public IDictionary<ulong, IBssidDetails> Bssids => radio.ItsBssidCollection;
        }

        extension(IBssidDetails bssid)
        {
            public IApRadioDetails ApRadioInfo => bssid.ParentRadio;
            public IEssidDetails Essid => bssid.ItsEssid;
            /// <summary>The network (ESSID) the BSSID belongs to; its other BSSIDs are its ItsClients.</summary>
            public IEssidDetails ItsAccessPoint => bssid.ItsEssid;
            public ChannelBand WiFiBand => bssid.Channel?.Band ?? ChannelBand.Unknown;
            public int? ItsRssiValue => bssid.ItsRssi;
            public uint ItsChannelNumber => bssid.Channel?.ChannelNumber ?? 0;
        }

        extension(IEssidDetails essid)
        {
            public string Name => essid.ItsName;
            public IEnumerable<IBssidDetails> ItsClients => essid.Bssids.Values;
        }

        extension(IClientDetails client)
        {
            public IBssidDetails Bssid => client.AssociatedBssid;
        }

        extension(IWiFiCollectionsService collections)
        {
            /// <summary>The radios, highest channel number first.</summary>
            public List<IApRadioDetails> GetRadiosOrdererDescending() =>
                collections.GetRadios().OrderByDescending(radio => radio.ItsChannelInfo?.ItsChannelNumber ?? 0).ToList();

            /// <summary>The channels seen, each with its airtime statistics.</summary>
            public IEnumerable<ChannelDetails> Networks => collections.ItsChannelDetailsCollection.Values;
        }

        extension(IThresholdDataService thresholds)
        {
            public int ThresholdValue => thresholds.ItsChannelAirtimeThreshold;
        }
    }
}
