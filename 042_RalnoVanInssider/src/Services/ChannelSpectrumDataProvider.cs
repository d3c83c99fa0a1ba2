/*
 * Turns each sweep from the density processor into an average power per Wi-Fi channel, stores it
 * on the shared channel details, then announces that new utilization values are available. Each
 * channel's frequency span is mapped onto 5 MHz sweep bins, and their dBm values are averaged. A
 * band switch clears all stored averages under the same lock the averaging uses, so the two never
 * interleave on the collection.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Services;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Inssider.Events;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(ChannelSpectrumDataProvider))]
    public class ChannelSpectrumDataProvider : IDisposable
    {
        /// <summary>
        /// This token lets Dispose remove the sweep-data subscription; the band subscription keeps
        /// no token and is not removed.
        /// </summary>
        private SubscriptionToken channelDataAvailableSubscription;
        private readonly IEventAggregator eventAggregator;
        private readonly IWiFiCollections wiFiCollections;
        private readonly object locker;
        private ChannelBand currentChannelBand;

        [ImportingConstructor]
        public ChannelSpectrumDataProvider(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections)
        {
            this.eventAggregator = eventAggregator;
            this.wiFiCollections = wiFiCollections;
            locker = new object();
            currentChannelBand = ChannelBand.ChannelBandUnknown;
            SetupSubscriptions();
        }

        private void SetupSubscriptions()
        {
            channelDataAvailableSubscription = eventAggregator
                .GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>()
                .Subscribe(DensityDataProcessor_NewChannelDataAvailableHandler, true);

            eventAggregator
                .GetEvent<ChannelBandVisibilityEvent>()
                .Subscribe(BandSwitchEventHandler);
        }

        private void DensityDataProcessor_NewChannelDataAvailableHandler(ChannelSweepData newData)
        {
            try
            {
                GenerateUtilization(newData);
            }
            catch (Exception ex)
            {
                // Errors are written to the console and swallowed, so a failed sweep publishes no
                // utilization event.
                Console.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void BandSwitchEventHandler(ChannelBand band)
        {
            // Repeated notifications for the same band leave the existing averages in place.
            if (currentChannelBand == band) { return;}

            lock (locker)
            {
                wiFiCollections.ChannelDetails.Values.Do(cd => cd.AirspaceViewChannelDataAvailable = null);
            }
            currentChannelBand = band;
        }

        private void GenerateUtilization(ChannelSweepData dataFromDensityProcessor)
        {
            float initialData = dataFromDensityProcessor.WifiMhz.StartMhz;
            ChannelBand channelBand = dataFromDensityProcessor.WifiBand;
            const float mhzPerChannel = 5.0f;
            var data = dataFromDensityProcessor.ChannelData;

            lock (locker)
            {
                foreach (var channelDetail in wiFiCollections.ChannelDetails.Values)
                {
                    // A channel from a different band is skipped unless the channel's band is
                    // unknown and the sweep's band is known, so unknown-band channels are averaged
                    // against every known-band sweep.
                    if (channelDetail.ChannelBand != channelBand)
                    {
                        if (channelDetail.ChannelBand != ChannelBand.ChannelBandUnknown || channelBand == ChannelBand.ChannelBandUnknown)
                        {
                            continue;
                        }
                    }
                    
                    float mhz = channelDetail.MinFreqMHz * 1000;
                    // The min frequency is scaled by 1000 before the sweep start is subtracted,
                    // and the cast truncates toward zero. Example: with start 2400 and MinFreqMHz
                    // 2.412, the value becomes 2412, and (2412 − 2400) / 5 = 2.4 gives index 2.
                    // MaxFreqMHz 2.432 gives 6.4, which is index 6. Bins 2 through 6 are then
                    // summed and divided by 5.
                    int lowestIndex = (int)((mhz - initialData) / mhzPerChannel);
                    int highestIndex = (int)((channelDetail.MaxFreqMHz * 1000 - initialData) / mhzPerChannel);

                    // Clamping the low end to 1 skips bin 0, and the high end is clamped to the
                    // last bin. If the channel lies outside the sweep, size can drop to zero or
                    // below, and the channel then gets no average.
                    lowestIndex = Math.Max(1, lowestIndex);
                    highestIndex = Math.Min(data.Length - 1, highestIndex);

                    float total = 0;
                    for (int i = lowestIndex; i <= highestIndex; i++)
                    {
                        total += data[i].PowerValueDbm;
                    }

                    int size = highestIndex - lowestIndex + 1;
                    if (size <= 0)
                    {
                        // Setting null, rather than keeping the old value, stops a previous
                        // sweep's average from lingering for a channel this sweep does not cover.
                        channelDetail.AirspaceViewChannelDataAvailable = null;
                        continue;
                    }
                    channelDetail.AirspaceViewChannelDataAvailable = total / size;
                }
            }

            // This is published after the lock is released, once per sweep, no matter how many
            // channels matched.
            eventAggregator.GetEvent<ChannelSpectrumUtilizationAvailableEvent>().Publish(EventArgs.Empty);
        }

        public void Dispose()
        {
            eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Unsubscribe(channelDataAvailableSubscription);
        }
    }
}
