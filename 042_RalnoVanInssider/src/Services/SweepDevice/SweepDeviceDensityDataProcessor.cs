/*
 * Builds a signal-density map for one channel band from the sweeps of a single sweep device. It
 * keeps the sweeps that fall inside a time window and a count of how often each device step hit
 * each amplitude level. Device activation supplies the amplitude offset and resolution used for
 * the threshold. Each sweep for the band is checked against the current device; a new device
 * rebuilds every array and empties the queue. Under a lock, each sweep is then added, the colour
 * map is rebuilt and published with per-step threshold averages, and sweeps older than the window
 * are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Attributes;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Extensions;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.Inssider.Services.SweepDevice
{
    public class SweepDeviceDensityDataProcessor : IDisposable, IDensityDataProcessor
    {
        private readonly IEventAggregator eventAggregator;
        private readonly uint channelBand;
        /// <summary>
        /// Sweeps currently inside the time window, oldest first; each one's amplitudes are counted
        /// in WeightedColorMap.
        /// </summary>
        internal Queue<SweepData> SweepQueue;
        private IDeviceConfig sweepDeviceBeingListenedTo;
        /// <summary>
        /// Sweeps are kept while their timestamp is no older than the newest sweep's timestamp
        /// minus this span.
        /// </summary>
        internal TimeSpan FrameWidth;
        private SubscriptionToken SweepDataSubscriptionToken;
        private readonly IAppSettingsAccessor _accessor;
        /// <summary>
        /// Band bins by amplitude levels, holding one colour value per cell; a fresh array replaces
        /// it on every sweep.
        /// </summary>
        internal float[,] ColorMap;
        /// <summary>
        /// Device steps by amplitude levels; each cell counts the queued sweeps whose reading at
        /// that step fell on that level.
        /// </summary>
        internal float[,] WeightedColorMap;
        /// <summary>
        /// Per device step, the fraction of queued sweeps at or above the threshold level.
        /// </summary>
        internal float[] WeightedAvgArray;
        internal uint NumberOfFrequencyBins;
        /// <summary>
        /// Shift from a device step to a band bin when the device starts above the band;
        /// sweepIndexOffset is the reverse shift when it starts below.
        /// </summary>
        internal int FrequencyBinOffset;
        internal int MaxAmplitudeIndex;
        internal int MinimumAmplitude;
        internal int NumberOfAmplitudeLevels;
        private uint numberOfEntries;
        /// <summary>
        /// Threshold in raw device units; it is set only when a sweep device is activated.
        /// </summary>
        private int thresholdLevel;
        private int sweepIndexOffset;
        private float amplitudeOffset;
        private float amplitudeResolution;
        private float FrequencyRangeBeginning;
        private float frequencyRangeEnd;

        /// <summary>
        /// Readers get the last complete map, because ConvertDataToColorMap fills a local array
        /// before swapping it in.
        /// </summary>
        public float[,] ItsColorMap => ColorMap;

        public SweepDeviceDensityDataProcessor(IEventAggregator eventAggregator, uint channelBand, IAppSettingsAccessor accessor = null)
        {
            this.eventAggregator = eventAggregator;
            this.channelBand = channelBand;
            _accessor = accessor;
            // The band's frequency range is fixed per instance, so it is computed once before any
            // sweep arrives.
            CreateStaticVariablesThatAreUnaffectedByMostConfigChanges();
            SubscribeToEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// Clearing the device forces the next sweep to rebuild every array and empty the queue
        /// through SetSweepDeviceBeingListenedTo.
        /// </summary>
        public void Reset()
        {
            ColorMap = new float[0, 0];
            sweepDeviceBeingListenedTo = null;
            eventAggregator.GetEvent<DensityDataProcessor_ResetEvent>().Publish(EventArgs.Empty);
        }

        private void OnSweepDataAvailable([RalnoVan.Infrastructure.Properties.NotNull] SweepDataEventArgs eventArgs)
        {
            // Sweeps for other bands are ignored before any device or array state is touched.
            if (eventArgs.Config().ChannelBand != channelBand) return;
            var config = eventArgs.Config();
            if (!SetSweepDeviceBeingListenedTo(config))
                return;
            ProcessSweepData(eventArgs);
        }

        private void OnSweepDeviceActivated(ISweepDevice sweepDevice)
        {
            CreateStaticVariablesThatDependOnKeyDeviceConfigValuesUponActivatingSweepDevice(sweepDevice);
        }

        private void CreateStaticVariablesThatDependOnKeyDeviceConfigValuesUponActivatingSweepDevice(ISweepDevice sweepDevice)
        {
            amplitudeOffset = sweepDevice.AmplitudeOffset;
            amplitudeResolution = sweepDevice.AmplitudeResolution;
            // Example: offset -134 and resolution 0.5 give (-80 + 134) / 0.5 = 108 raw units.
            thresholdLevel = (int) ((-80f - amplitudeOffset) / amplitudeResolution);
        }

        private void CreateStaticVariablesThatAreUnaffectedByMostConfigChanges()
        {
            var channelBandAs = channelBand.ToChannelBand();
            FrequencyRangeBeginning = channelBandAs.FirstFrequency();
            frequencyRangeEnd = channelBandAs.LastFrequency();
        }

        private void FrameWidthChanged(AppSetting<int> setting)
        {
            FrameWidth = AppSettingKeyAttributeFunctions.FrameWidthFromSetting(setting.NewValue);
        }

        private void ProcessSweepData([RalnoVan.Infrastructure.Properties.NotNull] SweepDataEventArgs eventArgs)
        {
            // Adding, rebuilding and trimming run under the same lock that guards the array
            // rebuild, so a device change cannot swap arrays mid-update.
            lock (this)
            {
                AddSweepDataAndChannelAverages(eventArgs);
                RemoveSweepsOutsideFrameWidth(eventArgs);
            }
        }

        private void AddSweepDataAndChannelAverages([RalnoVan.Infrastructure.Properties.NotNull] SweepDataEventArgs eventArgs)
        {
            // The sweep is queued before its counts are added, so SweepQueue.Count already
            // includes it when the colour map divides by it.
            SweepQueue.Enqueue(eventArgs.SweepData);
            ConvertDataToColorMap(eventArgs.SweepData);
            eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>()
                .Publish(new NewChannelDataAvailableEventArgs(eventArgs.Config(), eventArgs.SweepData,
                    WeightedAvgArray));
        }

        private void ConvertDataToColorMap([RalnoVan.Infrastructure.Properties.NotNull] SweepData sweepData)
        {
            // The peak is taken before the new sweep's counts are added.
            var maxWeight = GetMaxValueOfSweepQueueData(sweepData);
            var colorMap = new float[(int) NumberOfFrequencyBins, NumberOfAmplitudeLevels];
            // Each device step's count is added just before its row is coloured.
            for (var i = 0; i < WeightedColorMap.GetLength(0); i++)
            {
                AddAmplitudeToWeightedColorMap(sweepData, i);
                FillColorMapRow(i, colorMap, maxWeight);
            }

            ColorMap = colorMap;
        }

        private void FillColorMapRow(int row, [RalnoVan.Infrastructure.Properties.NotNull] float[,] colorMap, float maxWeight)
        {
            // Weight is carried across levels from the top down, so at each level it counts the
            // sweeps at that level or above.
            var weight = 0f;
            var sweepCount = SweepQueue.Count;
            for (var level = MaxAmplitudeIndex; level >= 0; level--)
            {
                // Skips rows that would land past the band's last bin once shifted by the device's
                // start offset, or past the device's last step once shifted by the index offset.
                if (row + FrequencyBinOffset >= colorMap.GetLength(0) ||
                    row + sweepIndexOffset >= WeightedColorMap.GetLength(0))
                    continue;

                // The count is read from the device step shifted by sweepIndexOffset, while the
                // colour is written to the band bin shifted by FrequencyBinOffset.
                weight = AccumulateWeight(weight, row + sweepIndexOffset, level);
                // Cells with no sweeps at or above them stay 0 in the new map.
                if (weight <= 0f)
                    continue;

                var saturation = 0.0;
                // Hue comes from the cumulative count relative to the number of queued sweeps.
                var color = ColorCalculator.GetColor(weight, 0f, sweepCount);
                var hue = color.GetHue();
                // Brightness comes from this cell's own count, not the cumulative one.
                var brightness = CalculateIntensity(WeightedColorMap[row + sweepIndexOffset, level], maxWeight);
                // In the light scheme the intensity drives saturation and brightness is set to
                // full.
                if (ColorCalculator.LightColorScheme)
                {
                    saturation = brightness;
                    brightness = 1.0;
                }

                colorMap[row + FrequencyBinOffset, level] = ColorCalculator.FromHsb(hue, saturation, brightness);
            }
        }

        /// <summary>
        /// Maps a count to 0.2..1. Example: weight 3 with maxWeight 6 gives 0.2 + 0.5 = 0.7. Weight
        /// 0 gives 0.2. maxWeight is at least 1 from GetMaxValueOfSweepQueueData, so the division
        /// has a nonzero divisor.
        /// </summary>
        internal static double CalculateIntensity(float weight, float maxWeight)
        {
            var intensity = 0.2f;
            if (weight > 0f)
            {
                intensity += weight / maxWeight;
            }

            intensity = Math.Min(Math.Max(intensity, 0.2f), 1f);
            return intensity;
        }

        private void AddAmplitudeToWeightedColorMap([RalnoVan.Infrastructure.Properties.NotNull] SweepData sweepData, int sweepArrayIndex)
        {
            // Example: -50 dBm minus -110 gives level 60.
            var level = sweepData.GetAmplitude(sweepArrayIndex) - MinimumAmplitude;
            // Readings outside -110..-20 fall into the end levels. For example, -120 becomes level
            // 0 and -10 becomes level 90.
            level = Math.Max(0, Math.Min(level, MaxAmplitudeIndex));
            WeightedColorMap[sweepArrayIndex, level] += 1f;
        }

        private float AccumulateWeight(float weight, int row, int level)
        {
            // thresholdLevel is in raw device units while MinimumAmplitude is fixed at -110, so
            // it is converted back to dBm before the offset is taken.
            var thresholdIndex = (int) Math.Round(thresholdLevel * amplitudeResolution + amplitudeOffset) - MinimumAmplitude;
            // Example: 108 raw units with resolution 0.5 and offset -134 gives -80, which is index
            // 30. At that level the cumulative weight counts sweeps at or above the threshold, and
            // dividing by the queue size gives a fraction.
            var sweepCount = SweepQueue.Count;
            weight += WeightedColorMap[row, level];
            if (level == thresholdIndex)
            {
                WeightedAvgArray[row] = weight / sweepCount;
            }

            return weight;
        }

        internal float GetMaxValueOfSweepQueueData([RalnoVan.Infrastructure.Properties.NotNull] SweepData sweepData)
        {
            // Starts at 1 so the result is never below 1 and is safe to use as the divisor in
            // CalculateIntensity.
            var num = 1f;
            // Only the middle level (45, which is -65 dBm) is scanned for the peak.
            var level = MaxAmplitudeIndex / 2;
            for (var i = 0; i < sweepData.Count; i++)
            {
                if (num < WeightedColorMap[i, level])
                {
                    num = WeightedColorMap[i, level];
                }
            }

            return num;
        }

        private void RemoveSweepsOutsideFrameWidth([RalnoVan.Infrastructure.Properties.NotNull] SweepDataEventArgs eventArgs)
        {
            // Stops when the queue is empty or its oldest sweep is back inside the window.
            // Example: frame width 60 s and newest timestamp 100 s remove every sweep stamped
            // before 40 s.
            while (OldestSweepIsOutsideFrameWidth(eventArgs))
            {
                var oldestSweep = SweepQueue.Dequeue();
                RemoveSweepFromWeightedColorMap(oldestSweep);
            }
        }

        private bool OldestSweepIsOutsideFrameWidth([RalnoVan.Infrastructure.Properties.NotNull] SweepDataEventArgs eventArgs)
        {
            var FirstEntryFromQueue = SweepQueue.FirstOrDefault();
            var LastEntryInCollection = eventArgs.SweepData;
            if (LastEntryInCollection == null || FirstEntryFromQueue == null)
                return false;

            return FirstEntryFromQueue.TimeStamp < LastEntryInCollection.TimeStamp.Subtract(FrameWidth);
        }

        /// <summary>
        /// Uses the same offset and clamping as AddAmplitudeToWeightedColorMap, so each removal
        /// decrements exactly the cell its addition incremented.
        /// </summary>
        private void RemoveSweepFromWeightedColorMap(SweepData sweepData)
        {
            for (var i = 0; i < sweepData.Count; i++)
            {
                var level = sweepData.GetAmplitude(i) - MinimumAmplitude;
                level = Math.Max(0, Math.Min(level, MaxAmplitudeIndex));
                WeightedColorMap[i, level] -= 1f;
            }
        }

        private void SubscribeToEvents()
        {
            eventAggregator.GetEvent<SweepDeviceActivatedEvent>().Subscribe(OnSweepDeviceActivated);
            SweepDataSubscriptionToken = eventAggregator.GetEvent<SweepDataAvailableEvent>().Subscribe(OnSweepDataAvailable, true);
            // Only integer setting updates for the chart frame-width key reach FrameWidthChanged,
            // and they are handled on the publisher's thread.
            eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(FrameWidthChanged, ThreadOption.PublisherThread, false,
                setting => string.Equals(setting.Key, SettingsKeyString.CHART_FRAME_WIDTH_KEY));
        }

        /// <summary>
        /// Rebuilding the arrays and the queue discards every count from the previous device,
        /// keeping WeightedColorMap consistent with SweepQueue.
        /// </summary>
        private void ResetDataVariablesWhenANewSweepDeviceIsSelected()
        {
            lock (this)
            {
                NumberOfAmplitudeLevels = MaxAmplitudeIndex + 1;
                ColorMap = new float[(int) NumberOfFrequencyBins, NumberOfAmplitudeLevels];
                WeightedColorMap = new float[(int) numberOfEntries, NumberOfAmplitudeLevels];
                WeightedAvgArray = new float[numberOfEntries];
                SweepQueue = new Queue<SweepData>();
            }
        }

        private void CreateStaticVariablesThatDependOnDeviceConfig()
        {
            numberOfEntries = sweepDeviceBeingListenedTo.StepCount;
            // Start frequency and step size are scaled before being compared with the band range.
            var startFrequency = sweepDeviceBeingListenedTo.StartingFrequency / 1000f;
            var stepSize = (float) sweepDeviceBeingListenedTo.StepSize / 1000000f;
            // Example: band start 2400, device start 2390 and step 0.5 give sweepIndexOffset 20
            // and FrequencyBinOffset 0. A device start of 2410 gives the reverse.
            sweepIndexOffset = startFrequency < FrequencyRangeBeginning
                ? (int) ((FrequencyRangeBeginning - startFrequency) / stepSize)
                : 0;
            FrequencyBinOffset = FrequencyRangeBeginning <= startFrequency
                ? (int) ((startFrequency - FrequencyRangeBeginning) / stepSize)
                : 0;
            // Example: band 2400..2500 with step 0.5 gives 200 + 1 = 201 bins, plus
            // FrequencyBinOffset.
            NumberOfFrequencyBins = (uint) (FrequencyBinOffset + (frequencyRangeEnd - FrequencyRangeBeginning) / stepSize + 1f);
            var maximumAmplitude = -20;
            // Amplitudes -110..-20 give MaxAmplitudeIndex 90 and, after the reset, 91 levels.
            MinimumAmplitude = -110;
            MaxAmplitudeIndex = maximumAmplitude - MinimumAmplitude;
            ResetDataVariablesWhenANewSweepDeviceIsSelected();
        }

        internal bool SetSweepDeviceBeingListenedTo([RalnoVan.Infrastructure.Properties.CanBeNull] IDeviceConfig config)
        {
            // A sweep from the same device (compared by Id string) keeps all accumulated state.
            if (sweepDeviceBeingListenedTo != null)
            {
                var deviceId = sweepDeviceBeingListenedTo.Id();
                var currentDeviceId = deviceId.ToString();
                deviceId = config.Id();
                if (string.Equals(currentDeviceId, deviceId.ToString()))
                    return true;
            }

            // A first or changed device rereads the frame width, stores the config and rebuilds
            // every array. Every path returns true.
            UpdateStaticFrameWidth();
            sweepDeviceBeingListenedTo = config;
            CreateStaticVariablesThatDependOnDeviceConfig();
            return true;
        }

        private void UpdateStaticFrameWidth()
        {
            // The setting value 60 is the fallback when there is no accessor or the stored default
            // is 0.
            FrameWidth = AppSettingKeyAttributeFunctions.FrameWidthFromSetting(60);
            if (_accessor == null)
                return;

            var setting = _accessor.ReadDefaultSetting<int>(SettingsKeyString.CHART_FRAME_WIDTH_KEY);
            if (setting != 0)
            {
                FrameWidth = AppSettingKeyAttributeFunctions.FrameWidthFromSetting(setting);
            }
        }

        private void UnsubscribeFromEvents()
        {
            // Only the sweep-data and frame-width subscriptions are released here.
            eventAggregator.GetEvent<SweepDataAvailableEvent>().Unsubscribe(SweepDataSubscriptionToken);
            eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Unsubscribe(FrameWidthChanged);
        }
    }
}
