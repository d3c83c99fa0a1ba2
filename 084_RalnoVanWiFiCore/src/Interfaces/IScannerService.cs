using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// A source of Wi-Fi scan data: an adapter, a remote sensor or a capture file.
    /// </summary>
    public interface IScannerService
    {
        bool ItsInitializedFlag { get; }
        ScannerTypes ItsScannerType { get; }

        void SetDataSourceInfo(DataSourceInfo dataSourceInfo);
        void ScanAllChannels();
        bool ScanEssid(IEssidDetails essid);
        bool MonitorBssid(IBssidDetails bssid);
        bool MonitorClient(IClientDetails client);
        void StopScanning();
        void ConnectToWlanPi(string host);
        void ReadFile(string fileName);
    }
}
