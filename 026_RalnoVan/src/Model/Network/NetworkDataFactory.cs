/*
 * Builds network records from the native Wi-Fi interface by walking the per-access-point BSS list
 * and pairing each entry, by SSID, with the available-network list, which alone supplies the
 * security and signal-quality fields. GetNetworkData returns an empty list when no interface is
 * present or either list comes back null. Scan asks the interface to rescan and logs any failure
 * instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedWifi;
using System.ComponentModel;
using ManagedWifi.Wlan;
using System.Text;
using System.Net.NetworkInformation;

namespace RalnoVan.Model.Network
{
    public sealed class NetworkDataFactory : AbstractNetworkDataFactory
    {
        public NetworkDataFactory() {  }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Gathers network data from WLAN interfaces.
        /// </summary>
        public override IEnumerable<INetworkData> GetNetworkData()
        {
            List<INetworkData> parsedNetworks = new List<INetworkData>();
            
            if (MyNetworkInterface == null)
                return parsedNetworks;

            WlanBssEntryN[] availableBssNetworks = MyWlanInterface.GetNetworkBssList();
            WlanAvailableNetwork[] availableNetworks = MyWlanInterface.GetAvailableNetworkList(WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles);
            if (availableBssNetworks != null && availableNetworks != null)
            {
                WlanAvailableNetwork availableNet = new WlanAvailableNetwork();
                foreach (WlanBssEntryN bssNetwork in availableBssNetworks)
                {
                    // The SSID buffer has a fixed size, so only SSIDLength bytes are decoded;
                    // ASCII decoding turns any byte above 127 into '?'.
                    string name = Encoding.ASCII.GetString(bssNetwork.BaseEntry.dot11Ssid.SSID, 0, (int)bssNetwork.BaseEntry.dot11Ssid.SSIDLength);


                    // Entries with an empty SSID never match, since the search skips empty names;
                    // several access points sharing one SSID all pair with the first
                    // available-network entry of that name and take its privacy and signal
                    // quality.
                    bool found = TryFindAvailableNetwork(name, availableNetworks, out availableNet);

                    if (found)
                    {

                        NetworkData networkData = new NetworkData(bssNetwork.BaseEntry.dot11Bssid);
                        NetworkUtilities.ConvertToMbs(bssNetwork.BaseEntry.wlanRateSet.Rates, networkData.Rates, networkData.IsTypeN);
                        networkData.IsTypeN = bssNetwork.BaseEntry.dot11BssPhyType == Dot11PhyType.Ht;
                        if (bssNetwork.NSettings != null)
                        {


                            networkData.NSettings = new ManagedWifi.IeParser.TypeNSettings(bssNetwork.NSettings);
                            // Adds the HT rates that are not already listed, then sorts ascending,
                            // so {1, 2, 54} merged with {54, 65} gives {1, 2, 54, 65}.
                            networkData.Rates.AddRange(from f in networkData.NSettings.Rates where !networkData.Rates.Contains(f) select f);
                            networkData.Rates.Sort();
                        }


                        
                        int sanitized = NetworkUtilities.ComputeRssi(bssNetwork.BaseEntry.linkQuality);
                        // Keeps the stronger of the reported RSSI and the value derived from link
                        // quality; with -80 reported and -70 derived, Rssi becomes -70.
                        networkData.Rssi = (bssNetwork.BaseEntry.rssi > sanitized ? bssNetwork.BaseEntry.rssi : sanitized);
                        


                        networkData.Ssid = name;

                        networkData.Channel = NetworkUtilities.ConvertToChannel(bssNetwork.BaseEntry.chCenterFrequency);
                        networkData.NetworkType = bssNetwork.BaseEntry.dot11BssType.ToString();

                        networkData.Privacy = NetworkUtilities.CreatePrivacyString(availableNet.dot11DefaultAuthAlgorithm,
                            availableNet.dot11DefaultCipherAlgorithm);
                        networkData.Mode = NetworkUtilities.ConvertToString(bssNetwork.BaseEntry.dot11BssType);
                        networkData.SignalQuality = availableNet.wlanSignalQuality;

                        parsedNetworks.Add(networkData);
                    }
                }
            }
            return parsedNetworks;
        }

        /// <summary>
        /// Linear, case-sensitive search by decoded SSID; on a miss the out value is a
        /// default-constructed instance, so callers must check the return value before using it.
        /// </summary>
        private bool TryFindAvailableNetwork(string name, IEnumerable<WlanAvailableNetwork> availableNetworks, 
                  out WlanAvailableNetwork availableNet)
        {
            if (availableNetworks != null)
                foreach (WlanAvailableNetwork net in availableNetworks)
                {
                    string ssid = Encoding.ASCII.GetString(net.dot11Ssid.SSID, 0, (int)net.dot11Ssid.SSIDLength);
                    if (string.IsNullOrEmpty(ssid))
                        continue;
                    if (!ssid.Equals(name))
                        continue;

                    availableNet = net;  //Match found
                    return true;
                }
            availableNet = new WlanAvailableNetwork(); //No match found
            return false;
        }


        public override void Scan()
        {
            // Failures are only logged as warnings, with a Win32Exception reported separately from
            // any other exception, so the caller never sees a scan error.
            try
            {
                if (MyWlanInterface != null)
                {
                    MyWlanInterface.Scan();
                }
            }
            catch (Win32Exception win32)
            {
                MyLogger.Warn("Winxp throws win32exception due to the not completely functional " +
                             "component called wzconsvc, which is a perfectly good service for " +
                             "simply scanning for networks.  Unknown what else wzconsvc is doing, " +
                             "but it's not that good.", win32);
            }
            catch (Exception e)
            {
                MyLogger.Warn("This is a common exception, a wlan scan from the driver api is already occuring.", e);
            }
        }
    }
}
