using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Class for selecting the appropriate Scanner Service. 
    /// </summary>
    [Export(typeof(IScannerSelector))]
    public class ScannerSelector : IScannerSelector
    {
        /// <summary>
        /// Concrete implementations of <see cref="IScannerService"/>. 
        /// </summary>
        [ImportMany(typeof(IScannerService), AllowRecomposition = true)]
        internal IEnumerable<IScannerService> scannerServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScannerSelector"/> class.
        /// </summary>
        [ImportingConstructor]
        public ScannerSelector()
        {
        }

        /// <summary>
        /// Gets all scanner services.
        /// </summary>
        /// <returns>All imported scanner services.</returns>
        public IEnumerable<IScannerService> GetAllScannerServices()
        {
            // This field stays null until MEF satisfies the imports.
            return scannerServices;
        }

        /// <summary>
        /// Determines whether there is an initialized scanner service.
        /// </summary>
        /// <returns>The boolean value representing whether or not there is an initialized scanner service.</returns>
        public bool HasInitializedScannerService()
        {
            // ToList iterates a snapshot, because AllowRecomposition lets MEF replace the imported
            // collection while the loop runs.
            foreach (var scannerService in scannerServices.ToList())
            {
                if (scannerService.IsInitialized())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the best scanner service that can be used based on a minimum scanner type.
        /// </summary>
        /// <param name="minimumScannerType">The minimum scanner type that will be required to be returned.</param>
        /// <returns>A scanner service or null.</returns>
        public IScannerService GetBestScannerService(RalnoVan.WiFi.Core.Enums.ScannerTypes minimumScannerType)
        {
            // None places no type limit, so the first initialized service is returned.
            if (minimumScannerType == RalnoVan.WiFi.Core.Enums.ScannerTypes.None)
            {
                foreach (var scannerService in scannerServices.ToList())
                {
                    if (scannerService.IsInitialized())
                    {
                        return scannerService;
                    }
                }
            }
            else
            {
                IScannerService bestScannerService = null;

                foreach (var scannerService in scannerServices.ToList())
                {
                    // This returns the first initialized service, in import order, whose type
                    // value is at least the minimum. It does not rank the candidates against each
                    // other.
                    if (scannerService.IsInitialized() && scannerService.ScannerType >= minimumScannerType)
                    {
                        bestScannerService = scannerService; 
                        break; 
                    }
                }

                return bestScannerService;
            }

            // return null if no valid scanner service was found
            return null;
        }

        /// <summary>
        /// Gets the exact scanner service that can be used based on a specified scanner type.
        /// </summary>
        /// <param name="scannerType">The scanner type that will be required to be returned.</param>
        /// <returns>A scanner service or null.</returns>
        public IScannerService GetExactScannerService(RalnoVan.WiFi.Core.Enums.ScannerTypes scannerType)
        {
            // If no initialized service has exactly this type, the fallback below returns the
            // first import, which may be uninitialized or of another type. It returns null only
            // when nothing is imported.
            foreach (var scannerService in scannerServices.ToList())
            {
                if (scannerService.IsInitialized() && scannerService.ScannerType == scannerType)
                {
                    return scannerService;
                }
            }

            // if no specific scanner service is found, return the first one
            return scannerServices.FirstOrDefault();
        }

        /// <summary>
        /// Sets the data source info object on the scanner services whose scanner type matches it.
        /// </summary>
        /// <param name="dataSourceInfo">Object holding the new data source info values.</param>
        public void SetDataSourceInfo(RalnoVan.WiFi.Core.Models.DataSourceInfo dataSourceInfo)
        {
            foreach (var scannerService in scannerServices.ToList())
            {
                // ScannerTypes is treated as flags: a service matches when it shares at least one
                // bit with the data source type, so one data source can reach several services. A
                // null dataSourceInfo throws here.
                if ((dataSourceInfo.ScannerType & scannerService.ScannerType) > 0)
                {
                    scannerService.DataSourceInfo = dataSourceInfo;
                }
            }
        }
    }
}
