using System.Collections.Generic;
using System.Text;
using ManagedWifi;
using ManagedWifi.Wlan;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// The factory NetworkFactoryManager picks on Windows XP, whose wireless service lists only the
    /// available networks: one sighting a network, without a BSSID of its own.
    /// </summary>
    public sealed class NetworkDataFactoryXP : AbstractNetworkDataFactory
    {
        public override void Dispose()
        {
        }

        public override IEnumerable<INetworkData> GetNetworkData()
        {
            List<INetworkData> parsedNetworks = new List<INetworkData>();
            if (MyNetworkInterface == null)
                return parsedNetworks;

            foreach (WlanAvailableNetwork network in MyWlanInterface.GetAvailableNetworkList(WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles))
            {
                NetworkData networkData = new NetworkData(new byte[6]);
                networkData.Ssid = Encoding.ASCII.GetString(network.dot11Ssid.SSID, 0, (int)network.dot11Ssid.SSIDLength);
                networkData.Privacy = NetworkUtilities.CreatePrivacyString(network.dot11DefaultAuthAlgorithm, network.dot11DefaultCipherAlgorithm);
                networkData.SignalQuality = network.wlanSignalQuality;
                networkData.Rssi = NetworkUtilities.ComputeRssi(network.wlanSignalQuality);
                parsedNetworks.Add(networkData);
            }
            return parsedNetworks;
        }

        public override void Scan()
        {
            if (MyWlanInterface != null)
                MyWlanInterface.Scan();
        }
    }
}
