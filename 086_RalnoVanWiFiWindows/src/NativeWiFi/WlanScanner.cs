/*
 * Provides a Windows Wi-Fi scanner, exported through MEF, over a WlanClient that all instances
 * share. ScanAdapters publishes a NetworkAdapterAddedEvent for each interface not yet reported,
 * with a connected one first. SelectAdapter picks the interface that Scan works on. Each Scan
 * publishes any change in the connected BSSID, asks the interface to scan, waits briefly, then
 * turns each reported BSS entry into raw network data.
 */
namespace RalnoVan.WiFi.Windows.NativeWiFi {
    using RalnoVan.Infrastructure.Enums;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Events;
    using RalnoVan.WiFi.Extensions;
    using RalnoVan.WiFi.Interfaces;
    using RalnoVan.WiFi.Models;
    using RalnoVan.WiFi.Native;
    using RalnoVan.WiFi.Windows.Events;
    using RalnoVan.WiFi.Windows.NativeWiFi.Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading;

    [Export(typeof(IWiFiScanner))]
    [ExportMetadata("PlatformEnvironment", PlatformEnvironmentType.Windows)]
    public partial class WlanScanner : IWiFiScanner {
        private const uint MaxLinkQuality = 100;
        private const int ScanWaitInMilliseconds = 100;

        /// <summary>
        /// Static, yet each constructor replaces it, so every instance uses the client built by the
        /// most recent constructor.
        /// </summary>
        private static WlanClient _client;
        private MacAddress _currentlyConnectedMacAddress;
        private readonly IEventAggregator _eventAggregator;
        private DateTime _scanTime;
        private WlanInterface _wlanInterface;

        [ImportingConstructor]
        public WlanScanner(IEventAggregator eventAggregator) {
            this._eventAggregator = eventAggregator;
            _client = new WlanClient(this._eventAggregator);
        }

        /// <summary>
        /// Publishes ConnectedMacAddressChangedEvent only when the stored address changes: null to
        /// null and an equal address (CompareTo returns 0) are ignored, while a change to null is
        /// published as a disconnect.
        /// </summary>
        private MacAddress ItsCurrentlyConnectedMacAddress {
            set {
                if (this._currentlyConnectedMacAddress == null && value == null) {
                    return;
                }

                if (this._currentlyConnectedMacAddress != null && this._currentlyConnectedMacAddress.CompareTo(value) == 0) {
                    return;
                }

                this._currentlyConnectedMacAddress = value;
                this._eventAggregator.GetEvent<ConnectedMacAddressChangedEvent>().Publish(this._currentlyConnectedMacAddress);
            }
        }

        /// <summary>
        /// If several interfaces are connected, the last one in the loop decides the BSSID; if none
        /// is connected, null is passed, which publishes a disconnect once.
        /// </summary>
        private void CheckForConnectedMacAddressChange() {
            var wlanAssociationAttributes = new Wlan.WlanAssociationAttributes();
            MacAddress change = null;
            foreach (var adapter in _client.Interfaces.Values) {
                if (adapter.CurrentConnection.isState != Wlan.WlanInterfaceState.Connected) {
                    continue;
                }
                wlanAssociationAttributes = adapter.CurrentConnection.wlanAssociationAttributes;
                change = new MacAddress(wlanAssociationAttributes.Dot11Bssid.ToString());
            }

            this.ItsCurrentlyConnectedMacAddress = change;
        }

        /// <summary>
        /// Bit 4 of capabilities is the privacy bit. With privacy set and no RSN element the result
        /// is WEP; with privacy set and an RSN element it is WPA2Personal; without privacy it is
        /// Open. For example, capabilities 0x0011 with no RSN gives WEP, and 0x0001 gives Open.
        /// </summary>
        private WlanAuthentication ResolveSecurityForWEPOrOpen(ushort capabilities, bool hasRSNElement) {
            var bitsToCheck = capabilities & (1 << 4);
            const int bssPrivacy = 1 << 4;
            if (bitsToCheck == bssPrivacy) {
                if (!hasRSNElement) {
                    return WlanAuthentication.WEP;
                }
            }

            return (capabilities & bssPrivacy) != 0 ? WlanAuthentication.WPA2Personal : WlanAuthentication.Open;
        }


        private static void GatherWiFiDataFromBssEntry(Wlan.WlanBssEntry baseEntry, RawNetworkData rawNetworkData) {
            var channel = rawNetworkData.PhyTypeSettings;

            // The PHY type, rates and frequency from the BSS entry are filled in only when the raw
            // data lacks them (no PHY types, zero frequency, or an Unknown type), so values
            // already present are kept.
            if (channel.PhyTypes.Count == 0 || channel.OperationalFrequencyInMhz == 0 || channel.PhyTypes.Contains(WlanPhyType.Unknown)) {
                channel.PhyTypes.Add(baseEntry.dot11BssPhyType.ToWlanPhyType());
                var is80211N = channel.PhyTypes.Contains(WlanPhyType.Dot11N);
                baseEntry.wlanRateSet.Rates.UpdateRatesIn500KbpsUnits(channel.SupportedDataRates, is80211N);
                channel.OperationalFrequencyInMhz = baseEntry.chCenterFrequency.ToMhz();
            }

            // This relies on the operational frequency set just above when the band is still
            // Unknown.
            if (channel.Band == ChannelBand.Unknown) {
                // for some reason the Windows WLAN API will not indicate the band when the BSSID is 
                // advertising multiple bands. So we fall back to deriving the band via operational frequency
                // as the value reported above:
                channel.Band = baseEntry.chCenterFrequency.ToBand();
            }

            // Filter out annoying system-level errors
            channel.BasicRateSet = channel.BasicRateSet.Where(r => r > Constants.INDECATOR_OF_SYSTEM_ERROR).ToList();
            channel.SupportedDataRates = channel.SupportedDataRates.Where(r => r > Constants.INDECATOR_OF_SYSTEM_ERROR).ToList();
            // linkQuality is a percentage and rssi is in dBm. The rssi is used only when it is
            // negative and above linkQuality minus DBM_OFFSET; otherwise the percentage is kept
            // and shifted down by DBM_OFFSET below. For example, linkQuality 70 with rssi -60
            // takes -60 only if -60 > 70 - DBM_OFFSET.
            var rawSignalOrPercent = Convert.ToInt32(baseEntry.linkQuality);
            var referenceSignalInDbm = baseEntry.rssi;
            if (referenceSignalInDbm < 0 && referenceSignalInDbm > rawSignalOrPercent - Constants.DBM_OFFSET) {
                rawNetworkData.SignalStrengthRaw = referenceSignalInDbm;
            } else {
                rawNetworkData.SignalStrengthRaw = rawSignalOrPercent;
            }
            // Only a positive value, which is the percentage, is shifted. A zero result, when both
            // readings are zero, stays 0.
            if (rawNetworkData.SignalStrengthRaw > 0) {
                rawNetworkData.SignalStrengthRaw -= Constants.DBM_OFFSET;
            }
            rawNetworkData.NetworkType = baseEntry.dot11BssType.ToRalnoVanNetworkType();
        }

        /// <summary>
        /// If the interface returns no entry list, the result is an empty list and _scanTime is
        /// left unchanged. Entries for which CreateRawNetworkData returns null are dropped.
        /// </summary>
        private List<IRawNetworkData> GetLatestWiFiData() {
            var networks = new List<IRawNetworkData>();
            var bssEntriesN = this._wlanInterface.GetBssEntriesN();
            if (bssEntriesN == null) {
                return networks;
            }
            this._scanTime = DateTime.Now;
            foreach (var bssEntry in bssEntriesN) {
                var ssidBytes = bssEntry.BaseEntry.dot11Ssid.SSID;
                var ssidLength = (int)bssEntry.BaseEntry.dot11Ssid.SSIDLength;
                // Only SSIDLength bytes are decoded. NULs become spaces and are then trimmed, so
                // an SSID made only of NULs ends up as an empty string.
                var ssid = Constants.GetEncoding().GetString(ssidBytes, 0, ssidLength);
                ssid = ssid.Replace('\0', ' ');
                ssid = ssid.Trim();
                var rawNetworkData = this.CreateRawNetworkData(ssid, bssEntry);
                if (rawNetworkData != null) {
                    networks.Add(rawNetworkData);
                }
            }
            return networks;
        }

        private NetworkType GetNetworkType(Wlan.WlanBssEntryN bssEntry) {
            switch (bssEntry.BaseEntry.dot11BssType) {
                case Wlan.Dot11BssType.Any:
                    return NetworkType.Any;
                case Wlan.Dot11BssType.Independent:
                    return NetworkType.Independent;
                case Wlan.Dot11BssType.Infrastructure:
                    return NetworkType.Infrastructure;
                default:
                    // Any BSS type outside the three listed ones falls back to Any.
                    return NetworkType.Any;
            }
        }

        /// <summary>
        /// Clamps linkQuality to 100, scales it by DBM_MAX and subtracts DBM_OFFSET. A negative
        /// rssi above that estimate replaces it, and a result that is still positive is shifted
        /// down by DBM_OFFSET once more.
        /// </summary>
        private Int32 GetRssi(Wlan.WlanBssEntryN bssEntry) {
            var dBuV = bssEntry.BaseEntry.linkQuality;
            if (dBuV > MaxLinkQuality) {
                dBuV = MaxLinkQuality;
            }
            var inDbm = (Int32)(Constants.DBM_MAX * dBuV - Constants.DBM_OFFSET);

            if (bssEntry.BaseEntry.rssi < 0 && bssEntry.BaseEntry.rssi > inDbm) {
                inDbm = bssEntry.BaseEntry.rssi;
            }
            if (inDbm > 0) {
                inDbm -= Constants.DBM_OFFSET;
            }

            return inDbm;
        }

        /// <summary>
        /// The IsReported flag on the adapter object means each adapter is published at most once.
        /// The flag is set before publishing, so a throwing subscriber does not cause a repeat. Mac
        /// is the BSSID of the current connection, or null when the adapter is not connected.
        /// </summary>
        private void ReportAdapter(WlanInterface adapter) {
            if (adapter.IsReported) {
                return;
            }
            var desc = new NetworkAdapterInfo {
                InterfaceGuid = adapter.InterfaceGuid,
                Description = adapter.InterfaceDescription
            };

            var conn = adapter.CurrentConnection;
            if (conn.isState != Wlan.WlanInterfaceState.Connected) {
                desc.Mac = null;
            } else {
                var wlanAssociationAttributes = adapter.CurrentConnection.wlanAssociationAttributes;
                desc.Mac = new MacAddress(wlanAssociationAttributes.Dot11Bssid.ToString());
            }

            adapter.IsReported = true;
            this._eventAggregator.GetEvent<NetworkAdapterAddedEvent>().Publish(desc);
        }

        public void ScanAdapters() {
            try {
                var all = _client.Interfaces.Values.ToList();
                if (all.Count > 0) {
                    // The first loop publishes the first connected adapter ahead of the others and
                    // stops there. Errors on single adapters in this loop are swallowed.
                    foreach (var adapter in all) {
                        try {
                            if (adapter.CurrentConnection.isState != Wlan.WlanInterfaceState.Connected) {
                                continue;
                            }
                            this.ReportAdapter(adapter);
                            break;
                        } catch (Exception) {
                            // keep going
                        }
                    }

                    // Adapters already reported are skipped through IsReported. This loop has no
                    // per-adapter catch, so a Win32Exception ends the whole method quietly, while
                    // other exceptions propagate to the caller.
                    foreach (var adapter in all) {
                        this.ReportAdapter(adapter);
                    }
                }
            } catch (System.ComponentModel.Win32Exception) {
                // It is common for Windows to throw "System.ComponentModel.Win32Exception:
                // An operation was attempted on a nonexistent network connection"
                // for certain Wifi adapters. 
            }
        }

        /// <summary>
        /// Returns null before any adapter is selected. It also returns null when the selected
        /// interface has disappeared, and clears the selection so SelectAdapter must be called
        /// again. The connected-BSSID check runs before that test, so disconnect events are still
        /// published.
        /// </summary>
        public List<IRawNetworkData> Scan() {
            var interfaces = _client.Interfaces;
            if (this._wlanInterface == null) {
                return null;
            }

            this.CheckForConnectedMacAddressChange();
            if (!interfaces.ContainsKey(this._wlanInterface.InterfaceGuid)) {
                this._wlanInterface = null;
                return null;
            }

            this._wlanInterface.Scan();
            // Blocks the calling thread for 100 ms between requesting the scan and reading the
            // entries the interface reports.
            Thread.Sleep(ScanWaitInMilliseconds);
            return this.GetLatestWiFiData();
        }

        /// <summary>
        /// Takes the first interface whose GUID matches. It returns false for null info or when
        /// nothing matches, and in both cases the previous selection is kept.
        /// </summary>
        public bool SelectAdapter(NetworkAdapterInfo info) {
            if (info == null) {
                return false;
            }
            foreach (var adapter in _client.Interfaces.Values.Where(adapter => Equals(info.InterfaceGuid, adapter.InterfaceGuid))) {
                this._wlanInterface = adapter;
                return true;
            }

            return false;
        }
    }
}
