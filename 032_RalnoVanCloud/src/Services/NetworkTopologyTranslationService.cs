/*
 * Translates between the cloud's network-topology models and the local access point, radio and
 * BSSID details held by the site topology service, in both directions. Outbound,
 * GetItsNetworkTopologyAccessPoints flattens each primary access point's band radios into a radio
 * list, and GetAllBssids maps each known BSSID number to its sanitized text. Inbound,
 * InitializeWithRampartTopology rebuilds access point details from a SiteInfo, logs that a
 * topology update is under way, tells the network changes service which site is shown, and then
 * hands the rebuilt set to the site topology service to replace what it holds.
 * InitializeWithNetworkList instead logs that no topology update is happening and passes an SSID
 * list on. String fields from the cloud models are turned into enums by small lookup helpers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using NetworkTopologyAccessPoint = RalnoVan.Inssider.Cloud.Models.NetworkTopologyAccessPoint;
using NetworkTopologyBssid = RalnoVan.Inssider.Cloud.Models.NetworkTopologyBssid;
using NetworkTopologyRadio = RalnoVan.Inssider.Cloud.Models.NetworkTopologyRadio;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Cloud.Services
{
    [Export(typeof(INetworkTopologyTranslationService))]
    public partial class NetworkTopologyTranslationService : INetworkTopologyTranslationService
    {
        /// <summary>
        /// Set by MEF composition rather than the constructor; it is checked for null before each
        /// use, so logging is simply skipped when no logger was supplied.
        /// </summary>
        [Import] internal Lazy<IUnilyticsLogger> Logger;
        private readonly ISiteTopologyService _siteTopologyService;
        private readonly IWiFiCollections _wiFiCollections;
        private readonly NetworkChangesService _networkChangesService;
        /// <summary>
        /// Numeric BSSID values; the only assignment here gives it a fresh empty set.
        /// </summary>
        private HashSet<ulong> _primaryRadioBssids;

        /// <summary>
        /// MEF builds the service through this constructor, supplying the three services, and the
        /// BSSID set starts empty.
        /// </summary>
        [ImportingConstructor]
        public NetworkTopologyTranslationService(
            ISiteTopologyService siteTopologyService,
            IWiFiCollections wiFiCollections,
            NetworkChangesService networkChangesService)
        {
            _siteTopologyService = siteTopologyService;
            _wiFiCollections = wiFiCollections;
            _networkChangesService = networkChangesService;
            UpdatePrimaryRadioDetailsList();
        }

        private void UpdatePrimaryRadioDetailsList()
        {
            // Replaces the set with a new empty one, so any earlier entries are dropped.
            _primaryRadioBssids = new HashSet<ulong>();
        }

        /// <summary>
        /// Builds a new list on each call; it is empty, not null, when there are no primary access
        /// points.
        /// </summary>
        [NotNull]
        public List<NetworkTopologyAccessPoint> GetItsNetworkTopologyAccessPoints()
        {
            var aps = new List<NetworkTopologyAccessPoint>();
            // Radios are added in 2.4, 5 and 6 GHz order and null ones are skipped, so an access
            // point with only a 5 GHz radio yields a one-element radio list.
            foreach (var ap in _siteTopologyService.PrimaryAccessPoints.Values)
            {
                var networkTopologyAccessPoint = new NetworkTopologyAccessPoint();
                networkTopologyAccessPoint.Name = ap.Name;
                networkTopologyAccessPoint.MacAddress = ap.MacAddress;
                networkTopologyAccessPoint.Model = ap.Model;
                networkTopologyAccessPoint.NetworkTopologyRadios = new List<NetworkTopologyRadio>();
                var twoDotFourGhzRadio = ap.TwoDotFourGhzRadio;
                if (twoDotFourGhzRadio != null)
                {
                    var radio = new NetworkTopologyRadio(twoDotFourGhzRadio);
                    // Each flattened radio carries its parent's MAC address so it can still be
                    // tied back to that access point.
                    radio.AccessPointMacAddress = ap.MacAddress;
                    networkTopologyAccessPoint.NetworkTopologyRadios.Add(radio);
                }
                var fiveGhzRadio = ap.FiveGhzRadio;
                if (fiveGhzRadio != null)
                {
                    var radio = new NetworkTopologyRadio(fiveGhzRadio);
                    radio.AccessPointMacAddress = ap.MacAddress;
                    networkTopologyAccessPoint.NetworkTopologyRadios.Add(radio);
                }
                var sixGhzRadio = ap.SixGhzRadio;
                if (sixGhzRadio != null)
                {
                    var radio = new NetworkTopologyRadio(sixGhzRadio);
                    radio.AccessPointMacAddress = ap.MacAddress;
                    networkTopologyAccessPoint.NetworkTopologyRadios.Add(radio);
                }
                aps.Add(networkTopologyAccessPoint);
            }
            return aps;
        }

        /// <summary>
        /// Keys are the numeric MAC value; Dictionary.Add throws ArgumentException if two details
        /// share a MAC value. A null or empty sanitized string is stored as string.Empty, so no
        /// value is null.
        /// </summary>
        public Dictionary<ulong, string> GetAllBssids()
        {
            var dict = new Dictionary<ulong, string>();
            foreach (IBssidDetails details in _wiFiCollections.BssidDetails.Values)
            {
                var bssid = details.MacAddress.Value;
                if (string.IsNullOrEmpty(details.SanitizedString))
                {
                    dict.Add(bssid, string.Empty);
                }
                else
                {
                    dict.Add(bssid, details.SanitizedString);
                }
            }
            return dict;
        }

        /// <summary>
        /// Logs false for the updating flag first, then hands the SSID list to the site topology
        /// service.
        /// </summary>
        public void InitializeWithNetworkList(List<string> ssidList)
        {
            // Tell whoever is looking whether we're updating topology.
            UpdateIsUpdatingTopology(false);

            // Prime the info service with any networks we found.
            _siteTopologyService.MaintainPresenceInSsids(ssidList);
        }

        /// <summary>
        /// The details are fully built before anything is logged or replaced, so if building
        /// throws, the site topology service keeps its previous topology and no update is logged.
        /// </summary>
        public void InitializeWithRampartTopology(SiteInfo siteInfo)
        {
            var accessPointList = siteInfo.AccessPoints;
            var accessPointsForBssidInto = UpdateAccessPointsWithDetailsForBssidInto(accessPointList);

            UpdateIsUpdatingTopology(true);

            // Update our network changes service.
            _networkChangesService.UpdateTopologyShown(siteInfo.Id);

            // Send the details over to the site topology service.
            _siteTopologyService.ReplaceTopologyWithTheseAccessPoints(accessPointsForBssidInto);
        }

        /// <summary>
        /// Builds one AccessPointDetails per cloud access point and one radio per cloud radio that
        /// has BSSIDs. The first BSSID of a radio seeds its ApRadioDetails and every BSSID, that
        /// first one included, goes into its Bssids map. TryAdd silently skips a second BSSID with
        /// the same MAC value in one radio and a second access point with the same hash code.
        /// </summary>
        private ConcurrentDictionary<int, IAccessPointDetails> UpdateAccessPointsWithDetailsForBssidInto(
            [NotNull] List<NetworkTopologyAccessPoint> accessPointList)
        {
            var accessPointsForBssidInto = new ConcurrentDictionary<int, IAccessPointDetails>();
            foreach (var ntap in accessPointList)
            {
                var newAP = new AccessPointDetails
                {
                    Name = ntap.Name,
                    MacAddress = ntap.MacAddress,
                    Model = ntap.Model,
                };
                foreach (var nradio in ntap.NetworkTopologyRadios)
                {
                    // Reset per radio so BSSIDs never spill into another radio; a radio with no
                    // BSSIDs leaves it null and is not attached.
                    ApRadioDetails parentRadioDetails = null;
                    foreach (NetworkTopologyBssid bssid in nradio.Bssids)
                    {
                        var bd = new BssidDetails(bssid.MacAddress, newAP.MacAddress);
                        bd.SecurityInfo = GetSecurityInfoFromString(bssid.Security);
                        var lastStartupTime = new List<double>();
                        // AddRange copies the values into a new list, so the details do not share
                        // the cloud model's list object.
                        lastStartupTime.AddRange(bssid.LastStartupTime);
                        bd.LastStartupTime = lastStartupTime;
                        bd.MethodOfDiscovery = bssid.MethodOfDiscovery;
                        bd.PhyTypeSupport = GetPhyTypesFromStrings(bssid.PhyTypeSupport);
                        var sanitized = bssid.Sanitized;
                        // An empty or null sanitized value leaves the details' default untouched.
                        if (!string.IsNullOrEmpty(sanitized))
                        {
                            bd.SanitizedString = bssid.Sanitized;
                        }
                        // Null channel values leave the defaults; present values are cast to uint.
                        if (bssid.Channel != null)
                        {
                            bd.ChannelNumber = (uint) bssid.Channel;
                        }
                        if (bssid.BaseChannel != null)
                        {
                            bd.BaseChannel = (uint) bssid.BaseChannel;
                        }
                        var channelInfo = new ChannelInfo();
                        // The band comes from the radio, not the BSSID, so every BSSID of one
                        // radio carries the same band.
                        channelInfo.RadioBand = nradio.Band;
                        channelInfo.ChannelWidth = GetChannelWidthFromString(bssid.ChannelWidth);
                        if (bssid.PrimaryChannel != null)
                        {
                            // If the Dot11G bit is set in the parsed standards, the value goes to
                            // SideBandOneChannel, otherwise to PrimaryChannel; for example
                            // PhyTypeSupport ["Dot11G"] with PrimaryChannel 6 sets
                            // SideBandOneChannel to 6.
                            if (((int) bd.PhyTypeSupport.WiFiStandardActual & (int) PhyTypes.Dot11G) > 0)
                            {
                                channelInfo.SideBandOneChannel = (uint) bssid.PrimaryChannel;
                            }
                            else
                            {
                                channelInfo.PrimaryChannel = (uint) bssid.PrimaryChannel;
                            }
                        }
                        bd.ChannelInfo = channelInfo;
                        if (parentRadioDetails == null)
                        {
                            // The radio is built from its first BSSID, so that BSSID's channel
                            // info, and so its band, decides the radio slot below;
                            // AccessPointHashCode uses the same hash that keys the result
                            // dictionary.
                            var prd = new ApRadioDetails(bd);
                            prd.AccessPointHashCode = newAP.GetHashCode();
                            parentRadioDetails = prd;
                        }
                        parentRadioDetails.Bssids.TryAdd(bd.MacAddress.Value, bd);
                    }

                    if (parentRadioDetails != null)
                    {
                        // A second radio in the same band overwrites the first, and any band
                        // outside these three hits default and is not attached to the access
                        // point.
                        switch (parentRadioDetails.ChannelInfo.RadioBand)
                        {
                            case ChannelBand.TwoDotFourGhz:
                                newAP.TwoDotFourGhzRadio = parentRadioDetails;
                                break;
                            case ChannelBand.FiveGhz:
                                newAP.FiveGhzRadio = parentRadioDetails;
                                break;
                            case ChannelBand.SixGhz:
                                newAP.SixGhzRadio = parentRadioDetails;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Keyed by the access point object's hash code; TryAdd leaves an existing entry
                // with that key in place.
                accessPointsForBssidInto.TryAdd(newAP.GetHashCode(), newAP);
            }
            return accessPointsForBssidInto;
        }

        /// <summary>
        /// Only logs the value as the is_updating property ("true" or "false"); no state in this
        /// class records it.
        /// </summary>
        private void UpdateIsUpdatingTopology(bool value)
        {
            bool currentValue = value;

            string text = currentValue ? "true" : "false";
            var logger = Logger;
            if (logger == null)
            {
                return;
            }
            logger.Value.LogEvent("https://app.example/api/function_call", new Dictionary<string, string> { { "is_updating", text } }, null);
        }

        /// <summary>
        /// Exact, case-sensitive match; anything else, null included, falls back to 20 MHz, so "80
        /// MHz" gives EightyMhz but "80MHz" gives TwentyMhz.
        /// </summary>
        private ChannelWidth GetChannelWidthFromString(string channelWidth)
        {
            if (channelWidth == "20 MHz")
            {
                return ChannelWidth.TwentyMhz;
            }
            if (channelWidth == "40 MHz")
            {
                return ChannelWidth.FortyMhz;
            }
            if (channelWidth == "80 MHz")
            {
                return ChannelWidth.EightyMhz;
            }
            if (channelWidth == "160 MHz")
            {
                return ChannelWidth.OneSixtyMhz;
            }
            if (channelWidth == "320 MHz")
            {
                return ChannelWidth.ThreeTwentyMhz;
            }

            return ChannelWidth.TwentyMhz;
        }

        /// <summary>
        /// Each recognised name calls SetWiFiStandardActual in list order and unrecognised names
        /// are ignored; an empty list returns an untouched new PhyTypeInfo.
        /// </summary>
        private PhyTypeInfo GetPhyTypesFromStrings([NotNull] List<string> phyTypeSupport)
        {
            var phyTypeInfo = new PhyTypeInfo();
            foreach (var phyTypeName in phyTypeSupport)
            {
                switch (phyTypeName)
                {
                    case "Dot11AC":
                        phyTypeInfo.SetWiFiStandardActual(PhyTypes.Dot11AC);
                        break;
                    case "Dot11AX":
                        phyTypeInfo.SetWiFiStandardActual(PhyTypes.Dot11AX);
                        break;
                    case "Dot11BE":
                        phyTypeInfo.SetWiFiStandardActual(PhyTypes.Dot11Be);
                        break;
                    case "Dot11N":
                        phyTypeInfo.SetWiFiStandardActual(PhyTypes.Dot11N);
                        break;
                    case "Dot11G":
                        phyTypeInfo.SetWiFiStandardActual(PhyTypes.Dot11G);
                        break;
                    case "Dot11B":
                        phyTypeInfo.SetWiFiStandardActual(PhyTypes.Dot11B);
                        break;
                }
            }
            return phyTypeInfo;
        }

        /// <summary>
        /// Case-sensitive match; null, "wpa2" or any unknown text falls through to indeterminate,
        /// the same result as the explicit indeterminate label.
        /// </summary>
        private SecurityInfo GetSecurityInfoFromString(string security)
        {
            var securityInfo = new SecurityInfo();
            switch (security)
            {
                case "WEP":
                    securityInfo.AuthenticationType = AuthenticationTypes.Wep;
                    break;
                case "OPEN":
                    securityInfo.AuthenticationType = AuthenticationTypes.Open;
                    break;
                case "WPA":
                    securityInfo.AuthenticationType = AuthenticationTypes.Wpa;
                    break;
                case "WPA2":
                    securityInfo.AuthenticationType = AuthenticationTypes.Wpa2;
                    break;
                case "WPA3":
                    securityInfo.AuthenticationType = AuthenticationTypes.Wpa3;
                    break;
                case "DOT1X":
                    securityInfo.AuthenticationType = AuthenticationTypes.Dot1X;
                    break;
                case "OWE":
                    securityInfo.AuthenticationType = AuthenticationTypes.OpenOwe;
                    break;
                case "AUTHENTICATION_TYPE_INDETERMINATE":
                default:
                    securityInfo.AuthenticationType = AuthenticationTypes.AuthenticationTypeIndeterminate;
                    break;
            }
            return securityInfo;
        }

        /// <summary>
        /// A non-empty vendor wins; otherwise the vendor comes from the MAC address.
        /// </summary>
        private string UpdateVendor(string vendor, IMacAddress macAddress)
        {
            if (!string.IsNullOrEmpty(vendor))
            {
                return vendor;
            }

            return macAddress.Vendor;
        }
    }
}
