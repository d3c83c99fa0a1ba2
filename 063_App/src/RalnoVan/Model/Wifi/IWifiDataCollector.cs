using System;
using System.Collections.Generic;

namespace RalnoVan.Model.Wifi
{
    /// <summary>
    /// Reads the networks one adapter sees; the scanner asks it for a new scan and for the latest
    /// results.
    /// </summary>
    public interface IWifiDataCollector : IDisposable
    {
        WifiInterfaceTarget MyWifiInterface { get; set; }

        WifiInterfaceTarget ItsAbstractWifiInterface { get; set; }

        IEnumerable<IWifiData> GetLatestWifiData();

        void Scan();
    }
}
