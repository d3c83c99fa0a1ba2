using System;
using System.Globalization;
using System.Linq;

namespace RalnoVan.WiFi.Windows.NativeWiFi
{
    /// <summary>
    /// The native WLAN records as the Windows scanner reads them; WlanInterface fills them from
    /// the ManagedWifi adapter.
    /// </summary>
    public static class Wlan
    {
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
            Vht = 8,
            // The names WlanConverter reads: IsPresence the frequency-hopping phy, IS the infrared
            // one; OFDM24, 2.4 GHz OFDM, is a value of the converter's own.
            ERP = Erp, OFDM = Ofdm, DSSS = Dsss, HRDSSS = Hrdsss, VHT = Vht, IsPresence = Fhss, IS = IrBaseband,
            OFDM24 = 100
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

        public enum WlanInterfaceState
        {
            NotReady = 0,
            Connected = 1,
            AdHocNetworkFormed = 2,
            Disconnecting = 3,
            Disconnected = 4,
            Associating = 5,
            Discovering = 6,
            Authenticating = 7
        }

        /// <summary>A MAC address; ToString gives "aa:bb:cc:dd:ee:ff".</summary>
        public struct Dot11MacAddress
        {
            public byte[] Bytes;

            public override string ToString()
            {
                return string.Join(":", (Bytes ?? new byte[6]).Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
            }
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        /// <summary>Rates in 500 kbps units; the top bit marks a basic rate.</summary>
        public struct WlanRateSet
        {
            public ushort[] Rates;
        }

        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;
            public Dot11MacAddress dot11Bssid;
            public Dot11BssType dot11BssType;
            public Dot11PhyType dot11BssPhyType;
            public int rssi;
            public uint linkQuality;
            /// <summary>Centre frequency in kHz.</summary>
            public uint chCenterFrequency;
            public WlanRateSet wlanRateSet;
            public ushort capabilityInformation;
        }

        public struct WlanBssEntryN
        {
            public WlanBssEntry BaseEntry;
            public byte[] IEs;
        }

        public struct WlanAvailableNetwork
        {
            public Dot11Ssid dot11Ssid;
            public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
            public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
            public uint wlanSignalQuality;
        }

        public struct WlanAssociationAttributes
        {
            public Dot11MacAddress Dot11Bssid;
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public WlanAssociationAttributes wlanAssociationAttributes;
        }
    }
}
