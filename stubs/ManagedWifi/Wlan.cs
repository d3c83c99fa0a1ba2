// Stand-in for ManagedWifi (not served by any registry here): the native WLAN records, as its callers read them.
namespace ManagedWifi.Wlan
{
    /// <summary>An SSID: its first SSIDLength bytes are the name.</summary>
    public struct Dot11Ssid
    {
        public uint SSIDLength;
        public byte[] SSID;
    }

    /// <summary>Supported rates in 500 kbps units; the top bit marks a basic rate.</summary>
    public struct WlanRateSet
    {
        public ushort[] Rates;
    }

    /// <summary>One BSS as the adapter reports it.</summary>
    public struct WlanBssEntry
    {
        public Dot11Ssid dot11Ssid;
        public byte[] dot11Bssid;
        public Dot11BssType dot11BssType;
        public Dot11PhyType dot11BssPhyType;
        /// <summary>Signal in dBm.</summary>
        public int rssi;
        /// <summary>Link quality, 0 to 100.</summary>
        public uint linkQuality;
        /// <summary>Centre frequency in kHz.</summary>
        public uint chCenterFrequency;
        public WlanRateSet wlanRateSet;
    }

    /// <summary>A BSS entry with the raw information elements of its beacon or probe response.</summary>
    public struct WlanBssEntryN
    {
        public WlanBssEntry BaseEntry;
        public byte[] IEs;

        /// <summary>The 802.11n settings its information elements carry; null without HT elements.</summary>
        public IeParser.TypeNSettings NSettings
        {
            get { return IeParser.Parse(IEs); }
        }
    }

    /// <summary>One network (SSID) of the available-network list.</summary>
    public struct WlanAvailableNetwork
    {
        public Dot11Ssid dot11Ssid;
        public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
        public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
        /// <summary>Signal quality, 0 to 100.</summary>
        public uint wlanSignalQuality;
    }

    [System.Flags]
    public enum WlanGetAvailableNetworkFlags
    {
        IncludeAllAdhocProfiles = 0x1,
        IncludeAllManualHiddenProfiles = 0x2
    }

    public enum Dot11BssType
    {
        Infrastructure = 1,
        Independent = 2,
        Any = 3
    }

    public enum Dot11PhyType : uint
    {
        Unknown = 0,
        Fhss = 1,
        Dsss = 2,
        IrBaseband = 3,
        Ofdm = 4,
        Hrdsss = 5,
        Erp = 6,
        Ht = 7,
        Vht = 8
    }

    public enum Dot11AuthAlgorithm : uint
    {
        IEEE80211_Open = 1,
        IEEE80211_SharedKey = 2,
        WPA = 3,
        WPA_PSK = 4,
        WPA_None = 5,
        RSNA = 6,
        RSNA_PSK = 7
    }

    public enum Dot11CipherAlgorithm : uint
    {
        None = 0x00,
        WEP40 = 0x01,
        TKIP = 0x02,
        CCMP = 0x04,
        WEP104 = 0x05,
        WEP = 0x101
    }
}
