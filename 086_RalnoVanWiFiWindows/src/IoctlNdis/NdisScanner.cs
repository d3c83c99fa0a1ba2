using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Windows.Converters;
using RalnoVan.WiFi.Windows.Events;

namespace RalnoVan.WiFi.Windows.IoctlNdis
{
    /// <summary>
    /// Implements IWiFidScanner to retrieve WiFiData.
    /// </summary>
    [Export(typeof(IWiFiScanner))]
    [ExportMetadata("PlatformEnvironment", PlatformEnvironmentType.Native)]
    public partial class NdisScanner : IWiFiScanner
    {
        #region Fields

        /// <summary>
        /// The current interface list.
        /// </summary>
        List<NdisInterface> _interfaceList;

        /// <summary>
        /// The selected interface
        /// </summary>
        NdisInterface _selectedInterface;

        /// <summary>
        /// The _event aggregator
        /// </summary>
        readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Holds the BSSID of the currently connected MAC address.
        /// </summary>
        IMacAddress _currentlyConnectedMacAddress;

        /// <summary>
        /// Time scan results are obtained
        /// </summary>
        DateTime _scanTime;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="NdisScanner"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        [ImportingConstructor]
        public NdisScanner(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            Initialize();
        }

        #region private methods

        /// <summary>
        /// Converts the bssItem object into a NetworkAttributes object.
        /// </summary>
        /// <param name="bssItem">The bssItem to extract information from.</param>
        /// <param name="rawNetworkData">The object to turn into a NetworkAttributes.</param>
        private void GatherWiFiDataFromNdis(NdisWlanBssidEx bssItem, RawNetworkData rawNetworkData)
        {
            var phy = rawNetworkData.PhyTypeSettings;
            GatherPhyTypeFromNdis(bssItem, phy);
            // Drop zero entries after GatherPhyTypeFromNdis; unused slots in the rate lists are
            // left as 0 and would otherwise show up as real rates.
            phy.BasicRateSet = phy.BasicRateSet
                .Where(r => r > 0)
                .ToList();

            phy.SupportedRates = phy.SupportedRates
                .Where(r => r > 0)
                .ToList();
            rawNetworkData.RawRSSI = bssItem.Rssi;
            rawNetworkData.Infrastructure = WlanConverter.InfrastructureText((int)bssItem.InfrastructureMode).ToString();
        }

        /// <summary>
        /// Gathers the type of the phy.
        /// </summary>
        /// <param name="bssItem">The attributes to grab the rates from.</param>
        /// <param name="phy">The classification details to fill in.</param>
        private void GatherPhyTypeFromNdis(NdisWlanBssidEx bssItem, PhyTypeSettings phy)
        {
            var networkType = WlanConverter.ToWlanPhyType(bssItem.NetworkTypeInUse);
            // Once PhyTypes holds anything besides Unknown, later BSS items only add B, G or A
            // radio types without duplicates; rates, channel and band are not filled in again.
            if (phy.PhyTypes.Contains(WlanPhyType.Unknown) == false)
            {
                if (networkType == WlanPhyType.Dot11B && phy.PhyTypes.Contains(WlanPhyType.Dot11B) == false)
                {
                    phy.PhyTypes.Add(WlanPhyType.Dot11B);
                }
                if (networkType == WlanPhyType.Dot11G && phy.PhyTypes.Contains(WlanPhyType.Dot11G) == false)
                {
                    phy.PhyTypes.Add(WlanPhyType.Dot11G);
                }
                if (networkType == WlanPhyType.Dot11A && phy.PhyTypes.Contains(WlanPhyType.Dot11A) == false)
                {
                    phy.PhyTypes.Add(WlanPhyType.Dot11A);
                }

                // Returning here keeps the rate lists and channel from the first item that filled
                // them.
                return;
            }

            // Reached only while PhyTypes contains Unknown, so Unknown stays in the list next to
            // the type added here.
            phy.PhyTypes.Add(WlanConverter.ToWlanPhyType(bssItem.NetworkTypeInUse));
            bool isDot11A = phy.PhyTypes.Contains(WlanPhyType.Dot11A);
            // The 5 GHz flag is worked out before parsing because ParseSupportedRates receives it
            // as an input.
            WlanConverter.ParseSupportedRates(bssItem.SupportedRates, phy.SupportedRates, isDot11A);
            // DSConfig holds a frequency, so channel and band both come from the same value.
            phy.Channel = WlanConverter.FrequencyToChannel(bssItem.Configuration.DSConfig);
            phy.Band = WlanConverter.FrequencyToBand(bssItem.Configuration.DSConfig);
        }

        /// <summary>
        /// Detects the connected MAC address changes.
        /// </summary>
        private void DetectConnectedMacAddressChanges()
        {
            byte[] thisMacAddr = _selectedInterface.ConnectedBssid;
            // No BSSID means no connection right now; the last known address is kept and no event
            // is raised.
            if (thisMacAddr == null) return;

            var newConnectedMacAddress = MacAddress.ParseBinary(thisMacAddr);
            if (_currentlyConnectedMacAddress != null)
            {
                // An event is published only when the BSSID actually changes, so subscribers are
                // not told the same address on every scan.
                if (_currentlyConnectedMacAddress.CompareTo(newConnectedMacAddress) == 0)
                {
                    return;
                }
            }

            _currentlyConnectedMacAddress = newConnectedMacAddress;
            _eventAggregator.GetEvent<ConnectedMacAddressChangedEvent>().Publish(_currentlyConnectedMacAddress);
        }

        /// <summary>
        /// Detects the interface list changes.
        /// </summary>
        void DetectInterfaceListChanges()
        {
            try
            {
                // Runs until the thread is interrupted or aborted; both exceptions are caught
                // below so the thread ends quietly.
                while (true)
                {
                    var fetchedList = FetchInterfaces();
                    List<NetworkAdapterInfo> addedAdapters = new List<NetworkAdapterInfo>();
                    List<NetworkAdapterInfo> removedAdapters = new List<NetworkAdapterInfo>();

                    // Detect new items in the lists.
                    foreach (var previousIfc in _interfaceList)
                    {
                        // Adapters are matched by Description alone, so two adapters with the same
                        // description count as one in this comparison.
                        if (!fetchedList.Any(fetchedIfc => fetchedIfc.Description.Equals(previousIfc.Description)))
                        {
                            removedAdapters.Add(NetAdapterInfoFromNdisInterface(previousIfc));
                        }
                    }

                    foreach (var fetchedIfc in fetchedList)
                    {
                        if (!_interfaceList.Any(previousIfc => previousIfc.Description.Equals(fetchedIfc.Description)))
                        {
                            addedAdapters.Add(NetAdapterInfoFromNdisInterface(fetchedIfc));
                        }
                    }

                    // The list is replaced before the events go out, so handlers that call
                    // SelectAdapter see the new list.
                    _interfaceList = fetchedList;

                    foreach (var addedAdapter in addedAdapters)
                    {
                        _eventAggregator.GetEvent<NetworkAdapterAddedEvent>().Publish(addedAdapter);
                    }

                    foreach (var removedAdapter in removedAdapters)
                    {
                        _eventAggregator.GetEvent<NetworkAdapterRemovedEvent>().Publish(removedAdapter);
                    }
                    // Polls every 20 seconds (20 * 1000 ms); adapters plugged in or removed
                    // between polls are reported on the next pass.
                    Thread.Sleep(20 * 1000);
                }
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// Fetches the interfaces.
        /// </summary>
        /// <returns>A list of NDIS WiFi interfaces.</returns>
        List<NdisInterface> FetchInterfaces()
        {
            var arr = NetworkInterface.GetAllNetworkInterfaces();
            var interfaceList = new List<NdisInterface>();

            foreach (var ifc in arr)
            {
                if (IsWiFiDevice(ifc))
                {
                    interfaceList.Add(new NdisInterface(ifc));
                }
            }

            return interfaceList;
        }

        /// <summary>
        /// Gets the connected MAC address.
        /// </summary>
        /// <param name="ifc">The ifc.</param>
        /// <returns>The MAC address connected to.</returns>
        MacAddress GetconnectedMacAddress(NdisInterface ifc)
        {
            byte[] thisMacAddr = ifc.ConnectedBssid;
            if (thisMacAddr != null)
            {
                return MacAddress.ParseBinary(thisMacAddr);
            }
            return null;
        }

        /// <summary>
        /// Gets the list of all interfaces on this PC by calling IPHelperAPI. Creates a RawDataPoint for each one, and returns them.
        /// </summary>
        /// <returns>List of IRawNetworkData for every stumbled network.</returns>
        List<IRawNetworkData> GetLatestWiFiData()
        {
            IEnumerable<NdisWlanBssidEx> rawDataResults = SSIDEnumerator.EnumerateScanBSSIDItems(_selectedInterface);
            // The time is taken after enumeration returns, so it marks when results were received,
            // not when the scan was requested.
            _scanTime = DateTime.Now;
            // Produces an empty list when enumeration returns no items.
            return rawDataResults.Select(
                new Func<NdisWlanBssidEx, RawNetworkData>(CreateWiFiDataFromRawData))
                   .Cast<IRawNetworkData>()
                   .ToList();
        }

        /// <summary>
        /// Gets the type of the network.
        /// </summary>
        /// <param name="bssItem">The BSS item.</param>
        /// <returns>The NetworkType the bssItem defines.</returns>
        NetworkType GetNetworkType(NdisWlanBssidEx bssItem)
        {
            switch (bssItem.InfrastructureMode)
            {
                case NetworkInfrastructure.Ndis80211Ibss: return NetworkType.AdHoc;
                case NetworkInfrastructure.Ndis80211Infrastructure: return NetworkType.Infrastructure;
                case NetworkInfrastructure.Ndis80211AutoUnknown: return NetworkType.Unknown;
                // Auto and unrecognised modes both map to Unknown.
                default: return NetworkType.Unknown;
            }
        }

        /// <summary>
        /// Gets the SSID from bssItem.
        /// </summary>
        /// <param name="bssItem">The bssItem to grab the SSID from.</param>
        /// <returns>The SSID the network defines.</returns>
        string GetSsid(NdisWlanBssidEx bssItem)
        {
            string ssid = string.Empty;
            // Builds a string only when both the reported length and the buffer are non-empty;
            // otherwise the empty string is returned.
            if (bssItem.SsidLength > 0 && bssItem.SsidLength < int.MaxValue && bssItem.Ssid.Length > 0)
            {
                // The reported length is capped at the buffer size, so a length of 40 with a
                // 32-byte buffer reads 32 bytes.
                int ssidLength = Math.Min(bssItem.Ssid.Length, (int) bssItem.SsidLength);

                // Decodes with the system's default code page, so the same bytes can give
                // different text on machines with different settings.
                ssid = System.Text.Encoding.Default.GetString(bssItem.Ssid, 0, ssidLength);
                // Null padding becomes spaces so TrimEnd can remove it; a null inside the name
                // turns into an inner space.
                ssid = ssid.Replace((char) 0, (char) 32);
                ssid = ssid.TrimEnd();
            }
            return ssid;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize()
        {
            _interfaceList = new List<NdisInterface>();
        }

        /// <summary>
        /// Determines whether [is wi-fi device] [the specified ifc].
        /// </summary>
        /// <param name="ifc">The ifc.</param>
        /// <returns>Whether the ifc is a WiFi Device or not.</returns>
        static private bool IsWiFiDevice(NetworkInterface ifc)
        {
            var interfaceType = ifc.NetworkInterfaceType;
            switch (interfaceType)
            {
                    case NetworkInterfaceType.FastEthernetT:
                        // Adapters that report FastEthernetT are checked further to find wireless
                        // ones that present as Ethernet.
                        var mediumProperty = ifc.GetType().GetProperty("NdisPhysicalMedium");
                        if (mediumProperty != null && Convert.ToString(mediumProperty.GetValue(ifc, null)) == "Wireless80211")
                            return true;
                        // Tries the same name as a non-public instance method.
                        var mediumMethod = ifc.GetType().GetMethod("NdisPhysicalMedium", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (mediumMethod != null && Convert.ToString(mediumMethod.Invoke(ifc, null)) == "Wireless80211")
                            return true;
                        // A zero or negative speed is treated as not wireless.
                        if (ifc.Speed <= 0)
                            return false;
                        // True only when Speed fits in an int, for example 54000000 passes and
                        // 10000000000 does not.
                        return (int)ifc.Speed == ifc.Speed;
                    case NetworkInterfaceType.Wireless80211:
                        return true;
            }		
            return false;
        }

        /// <summary>
        /// Nets the adapter info from ndis interface.
        /// </summary>
        /// <param name="ifc">The ifc.</param>
        /// <returns>An adapter from ndis interface.</returns>
        NetworkAdapterInfo NetAdapterInfoFromNdisInterface(NdisInterface ifc)
        {
            var info = new NetworkAdapterInfo();
            info.AdapterIdWithoutBraces = ifc.AdpaterIdWithoutBraces;
            // Null when the adapter has no connected BSSID.
            info.ConnectedMacAddress = GetconnectedMacAddress(ifc);
            info.Description = ifc.Description;
            return info;
        }
        #endregion

        /// <summary>
        /// Scans this instance.
        /// </summary>
        /// <returns>A list of IRawNetworkData for every stumbled network.</returns>
        public List<IRawNetworkData> Scan()
        {
            // A local copy is null-checked, but the code below reads the field again.
            var selectedInterface = _selectedInterface;
            if (selectedInterface == null)
            {
                return null;
            }

            // Connection changes are reported before the adapter check, so they are still raised
            // on a call that then finds the adapter gone.
            DetectConnectedMacAddressChanges();
            // Existence is checked against the list kept by DetectInterfaceListChanges, so a
            // removed adapter is caught only after that loop's next pass.
            var testInt = _interfaceList.Any(ifc => ifc.Description.Equals(_selectedInterface.Description));
            if (!testInt)
            {
                // This one is gone...
                _selectedInterface = null;
                return null;
            }
            // Waits 100 ms before each scan request.
            Thread.Sleep(100);
            SSIDEnumerator.RequestScan(_selectedInterface);
            // Returns the results the driver has at this point, which may come from an earlier
            // scan than the one just requested.
            return GetLatestWiFiData();
        }

        /// <summary>
        /// Selects the adapter.
        /// </summary>
        /// <param name="info">The adapter to select.</param>
        /// <returns>Whether or not selecting the adapter was successful.</returns>
        public bool SelectAdapter(NetworkAdapterInfo info)
        {
            bool hasInterface = false;
            if (info == null)
            {
                return false;
            }
            // Locks on this instance while choosing an adapter; Scan and the polling loop do not
            // take this lock.
            lock(this)
            {
                // Takes the first adapter whose Description matches; if none matches, the current
                // selection stays as it is.
                foreach (var adapter in _interfaceList.Where(adapter => adapter.Description.Equals(info.Description)))
                {
                    _selectedInterface = adapter;
                    hasInterface = true;
                    break;
                }
            }
            return hasInterface;
        }

        /// <summary>
        /// Grabs a new scan off the air. Can be asynchronous since it doesn't change any properties.
        /// </summary>
        public void ScanAdapters()
        {
            // Passes this scanner to WlanApi, which starts the scan request.
            WlanApi.NDIS_OID_WLAN_OidScan(this);
        }
    }
}
