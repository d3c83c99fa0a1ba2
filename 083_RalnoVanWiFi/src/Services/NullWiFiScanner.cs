/*
 * Implements IWiFiScanner with no effect: each scan yields a fresh empty list, adapter selection
 * always fails, adapter scanning does nothing.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
    public class NullWiFiScanner : IWiFiScanner
    {
        public List<IRawNetworkData> Scan()
        {
            return new List<IRawNetworkData>();
        }
        public bool SelectAdapter(NetworkAdapterInfo info)
        {
            return false;
        }
        public void ScanAdapters()
        {
        }
    }
}
