/*
 * Exposes the signal, airtime and retry thresholds as integers, with checks for signal and
 * percentage text and a sync that takes all five as strings.
 */
using RalnoVan.WiFi.Core.Services;

namespace RalnoVan.WiFi.Core.Interfaces
{
    public interface IThresholdDataService
    {
        int ItsPrimarySignalThreshold { get; }
        int ItsSecondarySignalThreshold { get; }

        int ItsNonEssidAirtimeThreshold { get; }
        int ItsRetryThreshold { get; }

        int ItsChannelAirtimeThreshold { get; }

        bool IsValidSignalStrength(string value);
        bool IsValidPercentage(string value);
        /// <summary>
        /// The five strings come in this order: primary signal, secondary signal, channel airtime,
        /// non-ESSID airtime, then retry.
        /// </summary>
        void SyncData(string primarySignal, string secondarySignal, string channelAirtime, string nonEssidAirtime, string retry);
    }
}
