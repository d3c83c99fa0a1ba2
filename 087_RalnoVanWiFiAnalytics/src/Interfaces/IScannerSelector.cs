/*
 * Contract for listing packet scanner services, checking whether one is initialized, picking one
 * by scanner type and passing in data source info.
 */
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System.Collections.Generic;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    public interface IScannerSelector
    {
        IEnumerable<IPacketScannerService> GetAllScannerServices();
        bool HasInitializedScannerService();
        /// <summary>
        /// Unlike GetExactScannerService, the type passed here is named as a minimum.
        /// </summary>
        IPacketScannerService GetBestScannerService(ScannerTypes minScannerType);
        IPacketScannerService GetExactScannerService(ScannerTypes scannerType);
        void SetDataSourceInfo(DataSourceInfo dataSourceInfo);
    }
}
