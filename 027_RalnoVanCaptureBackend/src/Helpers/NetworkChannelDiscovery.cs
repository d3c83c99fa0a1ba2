using Inssider.Common.Logging;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Capture.Backend.Helpers
{
    /// <summary>
    /// Calculates which channels an AP, Client, or ESSID is using.
    /// </summary>
    public static class NetworkChannelDiscovery
    {
        /// <summary>
        /// Gets all channels used by an AP Radio
        ///     - BSSIDs in the same ESSID
        ///     - BSSIDs in the AP radio's neighbor report
        ///     - Related ESSIDs (optional)
        /// </summary>
        /// <param name="bssid"></param>
        /// <param name="wifiCollections"></param>
        /// <param name="includeRelatedEssids"></param>
        /// <returns></returns>
        public static HashSet<Channel> GetBssidNetworkChannels(IBssidDetails bssid, IWiFiCollectionsService wifiCollections, bool includeRelatedEssids = true)
        {
            var networkChannels = new HashSet<Channel>();

            // Each early return gives back an empty set, never null, so callers can union the
            // result without checking.
            if (bssid == null) return networkChannels;

            // Add channels from the same ESSID's BSSIDs
            var bssidEssid = bssid.ItsParentEssidDetails;
            if (bssidEssid == null) return networkChannels;

            // The ESSID's channel set is merged in first. The neighbor report and related ESSIDs
            // can only add to it and never remove anything.
            networkChannels.UnionWith(bssidEssid.ItsChannels);

            // Add channels reported in BSSID's neighbor report
            var apRadio = bssid.ItsParentApRadioDetails;
            if (apRadio != null && apRadio.ItsApRadioReportData != null)
            {
                foreach (var neighbor in apRadio.ItsApRadioReportData.BSSIDCollection.Values)
                {
                    var neighborChannel = neighbor.ItsChannelInfo?.ItsChannel;
                    if (neighborChannel != null)
                    {
                        _ = networkChannels.Add(neighborChannel);
                    }

                    // Each neighbor also brings in every channel of its own ESSID, so the result
                    // can include channels of networks other than this BSSID's.
                    if (neighbor.ItsParentEssidDetails != null)
                    {
                        networkChannels.UnionWith(neighbor.ItsParentEssidDetails.ItsChannels);
                    }
                }
            }

            // Passing false, or a null collections service, limits the result to this ESSID and
            // the neighbor report.
            if (includeRelatedEssids && wifiCollections != null)
            {
                foreach (var related in GetRelatedEssids(bssidEssid, wifiCollections))
                {
                    networkChannels.UnionWith(related.ItsChannels);
                }
            }

            return networkChannels;
        }

        /// <summary>
        /// Gets all channels used by an ESSID.
        ///  - BSSID Channel Info
        ///  - BSSIDs from the neighbor BSS IE
        /// </summary>
        /// <param name="essid"></param>
        /// <returns></returns>
        public static HashSet<Channel> GetEssidChannels(IEssidDetails essid)
        {
            var networkChannels = new HashSet<Channel>();

            // Null input is logged and returns an empty set rather than throwing, so callers
            // always get a set back.
            if (essid == null || essid.BSSIDCollection == null)
            {
                Logger.LogError("[NetworkChannelDiscovery] GetEssidChannels called with null ESSID or BSSIDCollection");
                return networkChannels;
            }

            foreach (var bssid in essid.BSSIDCollection.Values)
            {
                // Add channels from BSSIDs within this ESSID
                AddChannelToNetworkChannels(bssid, networkChannels);

                if (bssid.ItsNeighborBssItem != null)
                {
                    foreach (var neighborInfo in bssid.ItsNeighborBssItem)
                    {
                        // The band is worked out from the neighbor entry's operating class, so the
                        // same channel number can map to a different Channel in another band.
                        var channel = Channel.GetChannel(neighborInfo.ChannelNumber, GetChannelBandFromOperatingClass(neighborInfo.OperatingClass));
                        // A channel number the map cannot resolve for that band is dropped.
                        if (channel != null)
                        {
                            _ = networkChannels.Add(channel);
                        }
                    }
                }
            }

            return networkChannels;
        }

        /// <summary>
        /// Adds the channel of a BSSID to the network channels.
        /// </summary>
        /// <param name="bssid"></param>
        /// <param name="networkChannels"></param>
        private static void AddChannelToNetworkChannels(IBssidDetails bssid, HashSet<Channel> networkChannels)
        {
            var channelInfo = bssid.ItsChannelInfo;
            // A BSSID without channel info is logged and skipped, and the loop goes on to the next
            // BSSID.
            if (channelInfo == null)
            {
                Logger.LogError($"[NetworkChannelDiscovery]   BSSID {bssid.ItsBSSID} has null ItsChannelInfo");
                return;
            }

            var bssidChannel = bssid.ItsChannelInfo.ToChannel();
            if (bssidChannel != null)
            {
                _ = networkChannels.Add(bssidChannel);
            }
        }

        /// <summary>
        /// Return channel band based on operating class.
        /// </summary>
        /// <param name="operatingClass"></param>
        /// <returns></returns>
        private static ChannelBand GetChannelBandFromOperatingClass(OperatingClass operatingClass)
        {
            var operatingClassInt = (int)operatingClass;
            // The enum values are compared by their order in the enum, so the ranges below depend
            // on how OperatingClass is declared. Reordering its members would silently move
            // classes into a different band.
            if (operatingClass == OperatingClass.Channels1to13At2Point4Ghz || operatingClass == OperatingClass.Channels14At2Point4Ghz)
            {
                return ChannelBand.Band2Point4GHz;
            }
            else if (operatingClass == OperatingClass.ChannelList36to48 || operatingClass == OperatingClass.ChannelList52to64)
            {
                return ChannelBand.Band5GHz;
            }
            else if (operatingClass >= OperatingClass.Channels100to140At5Ghz && operatingClass <= OperatingClass.Channels141to148At5Ghz)
            {
                return ChannelBand.Band5GHz;
            }
            else if (operatingClass >= OperatingClass.Channels149to173At5Ghz && operatingClass <= OperatingClass.ChannelList153to165)
            {
                return ChannelBand.Band5GHz;
            }
            else if (operatingClass >= OperatingClass.ChannelList1to233 && operatingClass <= OperatingClass.ChannelList1to5_9_13_17_21_25)
            {
                return ChannelBand.Band6GHz;
            }
            else if (operatingClass >= OperatingClass.ChannelList181to185 && operatingClass <= OperatingClass.ChannelList67to71)
            {
                return ChannelBand.Band6Point6GHz;
            }
            else if (operatingClass >= OperatingClass.ChannelList180 && operatingClass <= OperatingClass.ChannelList178)
            {
                return ChannelBand.Band60GHz;
            }
            else
            {
                // An operating class outside every range gets NoBand, and the channel lookup
                // receives that band as it is.
                return ChannelBand.NoBand;
            }
        }

        /// <summary>
        /// Gets all network channels used by a client from:
        /// 1. The BSSIDs in the same ESSID as the connected client
        /// 2. Neighbor reports from the connected AP
        /// 3. The BSSIDs in the ESSIDs of the reported neighbors
        /// </summary>
        /// <param name="client"></param>
        /// <param name="excludeChannel"></param>
        /// <returns></returns>
        public static HashSet<RalnoVan.WiFi.Core.Models.Channel> GetClientNetworkChannels(IClientDetails client, RalnoVan.WiFi.Core.Models.Channel excludeChannel = null)
        {
            var networkChannels = new HashSet<RalnoVan.WiFi.Core.Models.Channel>();

            if (client == null) return networkChannels;

            var connectedBssid = client.ItsParentBssidDetails;
            if (connectedBssid == null) return networkChannels;

            // Returns an empty set when either the ESSID or its BSSID collection is missing, even
            // if the AP radio has a neighbor report.
            if (connectedBssid.ItsParentEssidDetails?.BSSIDCollection == null) return networkChannels;

            // Add all channels from BSSIDs within the same ESSID
            foreach (var bssid in connectedBssid.ItsParentEssidDetails.BSSIDCollection.Values)
            {
                var channel = bssid.ItsChannelInfo?.ItsChannel;
                // The channel is skipped only when it equals excludeChannel, compared with the
                // Channel type's != operator. When excludeChannel is null, this test never removes
                // a non-null channel.
                if (channel != null && channel != excludeChannel)
                {
                    networkChannels.Add(channel);
                }
            }

            // Grab neighbor report channels from ApRadioDetails
            var apRadioDetails = connectedBssid?.ItsParentApRadioDetails;
            var apRadiooReportData = apRadioDetails?.ItsApRadioReportData;
            // Neighbor-report channels are added only after the ESSID's channels, so when there is
            // no report the caller still gets the ESSID's channels.
            if (apRadiooReportData == null) return networkChannels;

            // Add neighboring APs' channels
            foreach (var bssid in apRadiooReportData.BSSIDCollection.Values)
            {
                var channel = bssid.ItsChannelInfo?.ItsChannel;
                if (channel != null && channel != excludeChannel)
                {
                    networkChannels.Add(channel);
                }

                var bssidEssid = bssid.ItsParentEssidDetails;
                if (bssidEssid?.BSSIDCollection != null)
                {
                    foreach (var neighborBssid in bssidEssid.BSSIDCollection.Values)
                    {
                        var neighborChannel = neighborBssid.ItsChannelInfo?.ItsChannel;
                        if (neighborChannel != null && neighborChannel != excludeChannel)
                        {
                            networkChannels.Add(neighborChannel);
                        }
                    }
                }
            }

            return networkChannels;
        }

        /// <summary>
        /// Discovers all related ESSIDs for a given ESSID based on ESS MAC Address matching.
        /// </summary>
        /// <param name="primaryEssid">The ESSID to find relations for</param>
        /// <param name="wifiCollections">The collection service containing all ESSIDs</param>
        /// <returns>A HashSet of related ESSIDs (excluding the primary ESSID itself)</returns>
        public static HashSet<IEssidDetails> GetRelatedEssids(IEssidDetails primaryEssid, IWiFiCollectionsService wifiCollections)
        {
            var relatedEssids = new HashSet<IEssidDetails>();

            // Safety checks
            if (primaryEssid == null || primaryEssid.BSSIDCollection == null ||
                primaryEssid.BSSIDCollection.Count == 0 || wifiCollections == null ||
                wifiCollections.ItsEssidCollection == null)
            {
                return relatedEssids;
            }

            // Get primary ESSID's most used ESS MAC Address
            var primaryEssid2Point4Bssids = primaryEssid.BSSIDCollection.Values.ToList();
            // The ESS MAC is the value shared by the most BSSIDs in the ESSID, which stops a few
            // odd entries from deciding the match. Null or empty values are dropped first, and if
            // none are left the group is null. When two values have the same count, the one met
            // first in the collection order wins.
            var primaryEssMacGroups = primaryEssid2Point4Bssids
                .Select(b => b.ItsEssMacAddress)
                .Where(mac => !string.IsNullOrEmpty(mac))
                .GroupBy(mac => mac)
                .OrderByDescending(g => g.Count())
                .FirstOrDefault();

            var primaryEssMac = primaryEssMacGroups?.Key;
            if (string.IsNullOrEmpty(primaryEssMac))
            {
                return relatedEssids; // No ESS MAC available to match
            }

            // Get primary ESSID's BSSIDs for split AP detection
            var primaryBssidIndices = primaryEssid2Point4Bssids
                .Select(b => (ulong)b.ItsBSSID.Address2 & 0x000000FFFFFF)
                .ToHashSet();

            // Find ESSIDs with matching ESS MAC
            foreach (var essid in wifiCollections.ItsEssidCollection.Values)
            {
                // Reference comparison keeps the primary ESSID out of its own result. This assumes
                // the collection hands back the same instance that was passed in.
                if (essid == primaryEssid) continue;
                if (essid.BSSIDCollection == null || essid.BSSIDCollection.Count == 0) continue;

                // Get this ESSID's most used ESS MAC
                var essidBssids = essid.BSSIDCollection.Values.ToList();
                var essidEssMacGroups = essidBssids
                    .Select(b => b.ItsEssMacAddress)
                    .Where(mac => !string.IsNullOrEmpty(mac))
                    .GroupBy(mac => mac)
                    .OrderByDescending(g => g.Count())
                    .FirstOrDefault();

                var essidEssMac = essidEssMacGroups?.Key;

                // Check if ESS MACs match AND BSSIDs don't overlap (split APs)
                if (primaryEssMac == essidEssMac)
                {
                    var essidBssidIndices = essidBssids
                        .Select(b => (ulong)b.ItsBSSID.Address2 & 0x000000FFFFFF)
                        .ToHashSet();

                    // If no BSSID overlap, these are split APs in the same WLC
                    if (!primaryBssidIndices.Overlaps(essidBssidIndices))
                    {
                        relatedEssids.Add(essid);
                    }
                }
            }

            return relatedEssids;
        }
    }
}
