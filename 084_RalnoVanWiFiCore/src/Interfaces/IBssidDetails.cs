using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// One BSSID (an access point's network on one radio). Alias groups, each returning one
    /// value: ItsVendor/ItsVendorName/ItsVendorname; ItsEssidDetails/ItsEssid/ParentEssid;
    /// ItsStationRadio/ItsRadio/ParentRadio; ItsChannelInfo/ItsChannel; ItsSsid/ItsBssSsid;
    /// ItsEssidName/ItsEssidAsString; ItsMacAddress/ItsBssid; ItsConnectedFlag/IsConnected.
    /// </summary>
    public interface IBssidDetails : IBaseDeviceDetails
    {
        IMacAddress ItsBssid { get; }

        /// <summary>
        /// Names the metadata file service (049) uses: Mac is ItsBssid, VendorName ItsVendorName,
        /// AliasName ItsAlias, BroadcastName ItsBroadcastName.
        /// </summary>
        IMacAddress Mac { get; }
        string VendorName { get; set; }
        string AliasName { get; set; }
        string BroadcastName { get; set; }
        string ApMakeModel { get; set; }

        string ItsVendorName { get; set; }
        string ItsVendorname { get; set; }

        string ItsAlias { get; set; }
        string ItsBroadcastName { get; set; }

        /// <summary>
        /// The SSID the BSSID broadcasts; null until one is heard, empty when hidden.
        /// </summary>
        string ItsSsid { get; set; }
        string ItsBssSsid { get; }

        /// <summary>
        /// The name of the ESSID the BSSID is filed under: the SSID, or a placeholder for a
        /// hidden one.
        /// </summary>
        string ItsEssidName { get; set; }
        string ItsEssidAsString { get; set; }

        IEssidDetails ItsEssidDetails { get; set; }
        IEssidDetails ItsEssid { get; set; }
        IEssidDetails ParentEssid { get; }

        IApRadioDetails ItsStationRadio { get; }
        IApRadioDetails ItsRadio { get; }
        IApRadioDetails ParentRadio { get; }
        void SetParentRadio(IApRadioDetails radio);

        ChannelInfo ItsChannelInfo { get; set; }
        ChannelInfo ItsChannel { get; }

        /// <summary>
        /// The channel of ItsChannelInfo; null while none is known.
        /// </summary>
        Channel Channel { get; }

        bool ItsConnectedFlag { get; set; }
        bool IsConnected { get; set; }

        ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection { get; }
        int ItsClientCount { get; }

        PhyTypeInfo ItsPhyType { get; }
        PhyTypes ItsLastPacketPhyType { get; set; }
        WlanEncryptionTypes ItsSecurityType { get; set; }
        List<double> ItsBasicRateSet { get; }

        double ItsMaxDataRate { get; set; }
        WiFiEvents ItsMaxDataRateWiFiEvent { get; set; }
        uint? ItsMaxMcsIndex { get; set; }
        uint? ItsSpatialStreamCount { get; set; }

        double ItsMaxAirTimePercentage { get; set; }
        double ItsNetStumblerChannelUtilization { get; set; }
        DateTime ItsMessageTimeStamp { get; set; }

        /// <summary>
        /// Share (0 to 1) by which the channel summary picks its strongest BSSID.
        /// </summary>
        double ItsPercentage { get; set; }
        /// <summary>
        /// Packets of this BSSID on its channel in the time range; null when none are counted.
        /// </summary>
        int? ItsPacketCountOnChannel { get; set; }
        double? ItsChannelUtilization { get; set; }
        ConnectionType ItsConnectionType { get; set; }

        /// <summary>
        /// The SSID to show, or null when none has been heard.
        /// </summary>
        string ToDisplayString();

        void TrimTimeSegments(DateTime trimDateTime);

        void UpdatePacketsFromSourceForTime(DateTime startTime, DateTime endTime);
    }
}
