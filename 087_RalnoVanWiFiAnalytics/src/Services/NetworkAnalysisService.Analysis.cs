using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Enums;

namespace RalnoVan.WiFiAnalytics.Services
{
    public partial class NetworkAnalysisService
    {
        /// <summary>
        /// The limits the analysis judges a network by: signals in dBm, airtime, utilization and
        /// retries in percent. Taken from the threshold defaults (ThresholdDataConstants) and the
        /// observations' own texts.
        /// </summary>
        internal static class Thresholds
        {
            /// <summary>A BSSID heard at least this strong is in range (the secondary signal default).</summary>
            public const int InRangeSignal = -70;

            /// <summary>A foreign BSSID heard stronger than this is a strong neighbour (the primary signal default).</summary>
            public const int NeighborSignal = -67;

            /// <summary>Airtime above which a BSSID or channel is extremely busy ("exceeded 50% airtime").</summary>
            public const double HighAirtime = 50;

            /// <summary>A client using this much airtime is a top talker ("over 10% of the airtime").</summary>
            public const double HighClientAirtime = 10;

            /// <summary>A client retrying more than this has a poor connection ("a retry rate over 40%").</summary>
            public const double HighClientRetryRate = 40;

            /// <summary>The busiest radio carries at least this many times the clients of the next.</summary>
            public const int ClientLoadRatio = 3;

            /// <summary>A channel busier than the least used one by more than this is worth leaving.</summary>
            public const double ChannelUtilizationMargin = 10;

            /// <summary>Access point radios in range that give a band backup coverage ("2-3 access points").</summary>
            public const int MinInRangeRadios = 2;
            public const int MaxInRangeRadios = 3;
        }

        /// <summary>
        /// Analyses the active network group: sorts its BSSIDs by band into the totals and in-range
        /// lists, then raises the configuration and performance observations that hold and withdraws
        /// those that no longer do.
        /// </summary>
        private void RunAnalysis()
        {
            if (ItsActiveNetworkGroup == null)
            {
                return;
            }

            // Only BSSIDs heard on a known channel have a band.
            List<IBssidDetails> bssids = GetAllBssidsFromEssidInActiveNetworkGroup().Where(bssid => bssid.Channel != null).ToList();
            List<IBssidDetails> bssids24Ghz = bssids.Where(bssid => bssid.Channel.Band == ChannelBand.TwoGhz).ToList();
            List<IBssidDetails> bssids5Ghz = bssids.Where(bssid => bssid.Channel.Band == ChannelBand.FiveGhz).ToList();
            ItsTotal24GhzBssids = bssids24Ghz.Count;
            ItsTotal5GhzBssids = bssids5Ghz.Count;
            ItsTotal6GhzBssids = bssids.Count(bssid => bssid.Channel.Band == ChannelBand.SixGhz);
            UpdateInRangeBssids(bssids);
            _itsStarredNetworkTaxonomySignature5Ghz = bssids5Ghz.Select(bssid => bssid.ParentRadio?.ItsTaxonomySignature)
                .FirstOrDefault(signature => !string.IsNullOrEmpty(signature)) ?? string.Empty;

            if (bssids.Count == 0)
            {
                return;
            }

            // QBSS support is computed (and recorded) once.
            if (!_itsIsQbssSupported)
            {
                ComputeQbssSupport(bssids);
            }

            RunSecurityObservation(bssids);
            RunOrRemoveConfigurationObservation(!IsSecurityConsistentAcrossEssids(bssids), ObservationType.SecurityMismatch, ChannelBand.NotChannelSpecific, bssids);

            if (bssids24Ghz.Count > 0)
            {
                RunNonStandardChannelObservation(bssids24Ghz);
                RunOverlappingChannelObservation(bssids24Ghz);
                RunTwoGhzChannelRecommendation(bssids24Ghz);
                RunOrRemoveConfigurationObservation(HasWideChannelBssids(bssids24Ghz), ObservationType.Wide24GhzChannel, ChannelBand.TwoGhz, bssids24Ghz);
                RunOrRemoveConfigurationObservation(!HasBssidsWithClients(bssids24Ghz), ObservationType.No24GhzClients, ChannelBand.TwoGhz, bssids24Ghz);
            }

            RunBandObservations(bssids24Ghz, ItsInRange24GhzBssids, ChannelBand.TwoGhz);
            RunBandObservations(bssids5Ghz, ItsInRange5GhzBssids, ChannelBand.FiveGhz);

            // Airtime is measured only while the scan captures packets.
            if (_scanningStateModel.ItsHasAirtimeFlag)
            {
                RunClientAirtimeObservation();
            }

            RunClientRetryRateObservation();

            if (!RunPrinterNetworkObservation())
            {
                RemoveConfigurationObservation(ObservationType.PrinterNetwork, ChannelBand.TwoGhz);
            }
        }

        /// <summary>
        /// The observations of one band (2.4 or 5 GHz) the network has BSSIDs in: configuration,
        /// steering, airtime and how many access point radios cover it.
        /// </summary>
        private void RunBandObservations(List<IBssidDetails> bssids, List<IBssidDetails> inRangeBssids, ChannelBand channelBand)
        {
            if (bssids.Count == 0)
            {
                return;
            }

            RunInconsistentBssidConfigurationObservation(bssids, channelBand);
            RunApSteeringObservation(bssids, channelBand);

            if (_scanningStateModel.ItsHasAirtimeFlag)
            {
                RunNonNetworkAirtimeObservation(bssids, channelBand);
                RunHighBssidAirtimeObservation(bssids, channelBand);
            }

            int radiosInRange = CountAccessPointRadios(inRangeBssids);
            RunOrRemovePerformanceObservation(radiosInRange < Thresholds.MinInRangeRadios, ObservationType.NotEnoughBandCoverage, channelBand, bssids);
            RunOrRemovePerformanceObservation(radiosInRange > Thresholds.MaxInRangeRadios, ObservationType.TooMuchBandCoverage, channelBand, bssids);
        }

        /// <summary>
        /// Raises the configuration observation (for the first BSSID) while it holds, else withdraws it.
        /// </summary>
        private void RunOrRemoveConfigurationObservation(bool holds, ObservationType observationType, ChannelBand channelBand, List<IBssidDetails> bssids)
        {
            if (holds)
            {
                RunConfigurationObservation(observationType, channelBand, bssids[0].MacAddress.ToString());
                return;
            }

            RemoveConfigurationObservation(observationType, channelBand);
        }

        /// <summary>
        /// Raises the performance observation (for the first BSSID) while it holds, else withdraws it.
        /// </summary>
        private void RunOrRemovePerformanceObservation(bool holds, ObservationType observationType, ChannelBand channelBand, List<IBssidDetails> bssids)
        {
            if (holds)
            {
                RunPerformanceObservation(observationType, channelBand, bssids[0].MacAddress.ToString());
                return;
            }

            RemovePerformanceObservation(observationType, channelBand);
        }
    }
}
