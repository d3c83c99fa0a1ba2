/*
 * Pairs a scanner type with the list of adapters found for it, both fixed at construction.
 */
using RalnoVan.WiFi.Core.Enums;

using System.Collections.Generic;

namespace RalnoVan.WiFi.Core.Models
{
    public class AdapterInfoList
    {
        private readonly List<AdapterInfo> _adapterList = null;
        private readonly ScannerTypes _adapterType;

        public List<AdapterInfo> ItsAdapters { get => _adapterList; }
        public ScannerTypes ItsAdapterType { get => _adapterType; }

        public AdapterInfoList(ScannerTypes scannerType, List<AdapterInfo> adapters)
        {
            this._adapterType = scannerType;
            // The caller's list is kept by reference, so later changes to it show through
            // ItsAdapters.
            this._adapterList = adapters;
        }
    } // class AdapterInfoList
} // namespace
