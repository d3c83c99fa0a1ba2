using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// Scans Wi-Fi channels through the packet capture devices and feeds their frames to the Wi-Fi collections.
    /// Its callers import it from RalnoVan.WiFi.Core.Interfaces; it lives here beside its one implementation.
    /// </summary>
    public interface IPacketScannerService
    {
        bool ItsInitializedFlag { get; }
        bool ItsHasCaptureDevicesFlag { get; }

        void InitializePacketScanner();
        void StopPacketScanner();
        void StopScanning();
        void SetDataSourceInfo(DataSourceInfo dataSourceInfo);
        void ScanAllChannels();
        void ScanEssid(IEssidDetails essid);
        void MonitorBssid(IBssidDetails bssid);
        void MonitorClient(IClientDetails client);
        void UpdateCurrentScanningChannelsList(List<Channel> channelList);
        void ClearAllData();
    }
}
