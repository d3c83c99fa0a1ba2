using log4net;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Services
{
    public partial class ScannerController
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ScannerController));

        /// <summary>
        /// Switches between the live scan and a capture file: the packet scanner and the capture
        /// file reader are told where their data comes from, the scanning state whether it is
        /// live, and the views and menus too (LiveStatusChangedEvent) when it changes.
        /// </summary>
        private void SetDataSource(bool isLive)
        {
            bool changed = dataSourceInfo == null || dataSourceInfo.IsLive != isLive;
            dataSourceInfo = new DataSourceInfo { IsLive = isLive };
            _packetScannerService.SetDataSourceInfo(dataSourceInfo);
            _pcapReaderService.SetDataSourceInfo(dataSourceInfo);
            _scanningStateModel.SetLiveDataFlag(isLive);
            if (changed)
            {
                _eventAggregator.GetEvent<LiveStatusChangedEvent>().Publish(isLive);
            }
        }
    }
}
