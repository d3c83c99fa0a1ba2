using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Services
{
    public partial class DensityDataProcessor : IDisposable, IDensityDataProcessor
    {
        private readonly IEventAggregator ItsEventAggregator;

        /// <summary>
        /// 2.4GHz = 0, 5 GHz = 1, 60 GHz = 2
        /// </summary>
        private readonly uint ItsChannelBand;

        /// <summary>
        /// Queue to hold recent sweep data
        /// </summary>
        internal Queue<SweepData> ItsRecentSweeps;

        /// <summary>
        /// Active device configuration
        /// </summary>
        private IDeviceConfig ItsDeviceConfig;

        /// <summary>
        /// The amount of time to average data over for color calculation
        /// </summary>
        internal TimeSpan ItsAverageOverTime;

        /// <summary>
        /// Subscription token for subscribed action
        /// </summary>
        private SubscriptionToken ItsSweepDataAvailableSubscriptionToken;

        /// <summary>
        /// A reference to the settings manager.
        /// </summary>
        private readonly IAppSettingsAccessor ItsAppSettingsAccessor;

        /// <summary>
        /// The highest frequency in MHz that the color map covers.
        /// </summary>
        internal float ItsMaximumColorMapMhz;

        /// <summary>
        /// The color map
        /// </summary>
        public float[,] ItsColorMap
        {
            get { return ItsMaxHoldColorMap; }
        }

        public float ItsUtilizationAmplitudeThresholdDbm
        {
            get
            {
                return ItsDensityAmplitudeThresholdDbm;
            }
            set
            {
                ItsDensityAmplitudeThresholdDbm = value;
                // Integer scale used against sweep values, truncated toward zero. -64 dBm gives
                // (−64 + 128) / 2 = 32.
                ItsDensityAmplitudeThreshold = (int)((ItsDensityAmplitudeThresholdDbm + 128f) / 2);
            }
        }

        /// <summary>
        /// The color map
        /// Width is the maximum sweep count and height is the number of amplitude indexes.
        /// </summary>
        internal float[,] ItsMaxHoldColorMap;

        /// <summary>
        /// The number of recent sweeps that hit each amplitude index, by point.
        /// </summary>
        internal float[,] ItsMaxHoldAmplitudes;

        /// <summary>
        /// The share of recent sweeps at or above the utilization threshold.
        /// This is index by point per sweep
        /// </summary>
        internal float[] ItsAvgAmps;
 
        /// <summary>
        /// The number of points in each sweep
        /// </summary>
        private uint ItsPointsPerSweep;

        /// <summary>
        /// The number of sweeps that the color map can contain.
        /// </summary>
        internal uint ItsMaximumSweepCount;

        /// <summary>
        /// The color map index that corresponds to the user's start frequency.
        /// </summary>
        internal int ItsUserStartPositionIndex;


        /// <summary>
        /// The highest amplitude index.
        /// </summary>
        internal int ItsUserEndPositionIndex;


        /// <summary>
        /// The raw amplitude that maps to amplitude index zero.
        /// </summary>
        internal int ItsStartIndex;

        /// <summary>
        /// The number of amplitude indexes.
        /// </summary>
        internal int ItsEndIndex;

        /// <summary>
        /// Used to ignore amplitudes lower than -64 dBm for average utilization calculations.
        /// </summary>
        private float ItsDensityAmplitudeThresholdDbm;

        /// <summary>
        /// The scaled representation of the density amplitude threshold that is used for calculations. Equal to ((ItsDensityAmplitudeThresholdDbm + 128) / 2); 
        /// </summary>
        private int ItsDensityAmplitudeThreshold;

        public DensityDataProcessor([NotNull] IEventAggregator eventAggregator, uint channelBand, IAppSettingsAccessor accessor = null, float maxColorMapMhz = float.MaxValue)
        {
            ItsEventAggregator = eventAggregator;
            ItsChannelBand = channelBand;
            // Set before Init so the scaled threshold exists before any sweep arrives.
            ItsUtilizationAmplitudeThresholdDbm = -64;
            ItsMaximumColorMapMhz = maxColorMapMhz;
            ItsAppSettingsAccessor = accessor;
            Init();
        }

        /// <summary>
        /// Dispose of subscriptions.
        /// </summary>
        public void Dispose()
        {
            DisposeSubscriptions();
        }

        /// <summary>
        /// Reset the density view.
        /// </summary>
        public void Reset()
        {
            // The count arrays and queue are left as they are. The cleared config makes the next
            // sweep rebuild them.
            ItsMaxHoldColorMap = new float[0, 0];
            ItsDeviceConfig = null;
            ItsEventAggregator.GetEvent<DensityDataProcessor_ResetEvent>().Publish(EventArgs.Empty);
        }

        /// <summary>
        /// handles incoming spectrum data on the subscribed thread
        /// </summary>
        /// <param name="sweepDataArgs">spectrum analyzer data</param>
        private void DataAvailable([NotNull] SweepDataEventArgs sweepDataArgs)
        {
            // Sweeps for other bands are ignored.
            if (sweepDataArgs.ItsDeviceConfig.ItsChannelBand != ItsChannelBand)
            {
                return;
            }

            // A new device path, or the first sweep after Reset, rebuilds the queue and all count
            // arrays.
            if (!CheckDeviceConfigChanged(sweepDataArgs.ItsDeviceConfig))
            {
                return;
            }

            EnqueueDataThreadSafe(sweepDataArgs);
        }

        /// <summary>
        /// Allows dynamic change of average over time averging. This updates the ItsAverageOverTime dynamically
        /// from the spectrum analyzer settings menu.
        /// </summary>
        /// <param name="averageFor">The average for time in seconds</param>
        private void ApplySettingAverageForTime([NotNull] AppSetting<int> averageFor)
        {
            // Takes effect on the next sweep's dequeue pass. A shorter window may drop several
            // sweeps at once.
            ItsAverageOverTime = TimeSpan.FromSeconds(averageFor.NewValue);
        }

        /// <summary>
        /// Calls <seealso cref="DequeueDataThreadSafe"/>, then adds each new spectrum analyzer sweep to the queue
        /// </summary>
        /// <param name="spectrumData">spectrum analyzer data from the device</param>
        private void EnqueueDataThreadSafe([NotNull] SweepDataEventArgs spectrumData)
        {
            // Dequeue, enqueue, counting and publish run as one step against InitDataThreadSafe.
            lock (this)
            {
                // Old sweeps are removed relative to the new sweep's timestamp before its counts
                // are added. This keeps ItsMaxHoldAmplitudes equal to the counts of the sweeps in
                // the queue.
                DequeueDataThreadSafe(spectrumData);

                ItsRecentSweeps.Enqueue(spectrumData.ItsSweepData);

                ConvertToPointsThreadSafe(spectrumData.ItsSweepData);

                ItsEventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Publish(new ChannelSweepData(spectrumData.ItsDeviceConfig, spectrumData.ItsSweepData, ItsAvgAmps));
            }
        }

        /// <summary>
        /// Adds the current sweep data into the colormap array shooting for a 'max hold' type function.
        /// </summary>
        /// <param name="sweep">A sweep of data.</param>
        private void ConvertToPointsThreadSafe([NotNull] SweepData sweep)
        {
            // Taken before this sweep's counts are added, so the scale reflects the window after
            // old sweeps were removed. It is never below 1, so the divisor in
            // CalculatePercentageScaleFactor is never zero.
            float maxHoldMaxYValue = CalculateMaxYValue(sweep);
            // A new map is built for every sweep and swapped in at the end. Readers of ItsColorMap
            // get either the previous map or the finished new one, never a half-built one.
            float[,] maxHoldColorMap = new float[(int)ItsMaximumSweepCount, ItsEndIndex];

            // Each sweep must supply at least ItsPointsPerSweep values.
            for (int point = 0; point < ItsMaxHoldAmplitudes.GetLength(0); point++)
            {
                AddData(sweep, point);
                AddSweepToColorMap(point, maxHoldColorMap, maxHoldMaxYValue);
            }

            ItsMaxHoldColorMap = maxHoldColorMap;
        }

        /// <summary>
        /// Adds sweep to color map without changing data that is displayed (ItsColorMap property)
        /// </summary>
        /// <param name="i">The point of the sweep.</param>
        /// <param name="amplitudes">The color map being built.</param>
        private void AddSweepToColorMap(int i, [NotNull] float[,] amplitudes, float yScale)
        {
            float signal = 0f;
            int sweepCount = ItsRecentSweeps.Count;
            // Walks from the highest amplitude index down, so at index j the running signal counts
            // every recent sweep that hit j or above. The signal is summed before the range check
            // below, so ItsAvgAmps is set even for points that fall outside the colour map.
            for (int j = ItsUserEndPositionIndex; j >= 0; j--)
            {
                signal = GetSignalStrengthForPoint(signal, i, j);

                if (i + ItsUserStartPositionIndex >= amplitudes.GetLength(0) || signal <= 0f)
                {
                    continue;
                }

                double saturation = 1.0;
                var resultColor = ColorCalculator.GetColorUsingAlgorithm(signal, 0f, sweepCount);
                float value = resultColor.GetHue();
                // Uses the count at index j only, not the running signal.
                double colorPercentage = CalculatePercentageScaleFactor(ItsMaxHoldAmplitudes[i, j], yScale);
                // The light scheme moves the scale factor into saturation at full value; otherwise
                // it sets value at full saturation.
                if (ColorCalculator.LightColorScheme)
                {
                    saturation = colorPercentage;
                    colorPercentage = 1.0;
                }
                int resultColorValue = ColorCalculator.ColorAsIntFromHSV(value, saturation, colorPercentage);
                amplitudes[i + ItsUserStartPositionIndex, j] = resultColorValue;
            }
        }

        /// <summary>
        /// Returns 0.1 + amplitude / scale, clamped to 0.1..1. With amplitude 3 and scale 10 it
        /// gives 0.4; with 9 and 10 it clamps to 1.0; with zero or less it gives 0.1.
        /// </summary>
        internal static double CalculatePercentageScaleFactor(float amplitude, float scale)
        {
            const float percentageMinimum = .1f;
            float result = percentageMinimum;
            if (amplitude > 0)
            {
                result += amplitude / scale;
            }
            if (result > 1f)
            {
                result = 1f;
            }
            if (result < percentageMinimum)
            {
                result = percentageMinimum;
            }
            return result;
        }

        /// <summary>
        /// Counts the amplitude of one point of a sweep in the this.ItsMaxHoldAmplitudes array.
        /// </summary>
        /// <param name="sweep">A sweep of data.</param>
        /// <param name="point">The point of the sweep.</param>
        private void AddData([NotNull] SweepData sweep, int point)
        {
            // Raw values below 10 land in index 0 and values of 64 or more land in index 54, so
            // every sweep adds exactly one count per point.
            int index = sweep[point] - ItsStartIndex;

            // don't allow negative indexes
            if (index < 0)
                index = 0;
            if (index >= ItsUserEndPositionIndex)
                index = ItsUserEndPositionIndex;

            ItsMaxHoldAmplitudes[point, index] += 1;
        }


        /// <summary>
        /// Finds the largest count of the sweep's points at a third of the highest amplitude index.
        /// </summary>
        /// <param name="sweepData">A sweep of data.</param>
        internal float CalculateMaxYValue([NotNull] SweepData sweepData)
        {
            float maximumPointAmplitude = 1f;
            // Only index 54 / 3 = 18 is compared, which is raw amplitude 28.
            int amplitudeIndex = ItsUserEndPositionIndex / 3;
            for (int i = 0; i < ItsMaxHoldAmplitudes.GetLength(0); i++)
                if (maximumPointAmplitude < ItsMaxHoldAmplitudes[i, amplitudeIndex])
                    maximumPointAmplitude = ItsMaxHoldAmplitudes[i, amplitudeIndex];

            return maximumPointAmplitude;
        }

        /// <summary>
        /// Adds the sweep count at an amplitude index to the running signal and stores the average
        /// utilization when the threshold index is reached.
        /// </summary>
        /// <param name="signal">The running signal of the higher amplitude indexes.</param>
        /// <param name="i">The point of the sweep.</param>
        /// <param name="amplitude">The amplitude index.</param>
        float GetSignalStrengthForPoint(float signal, int i, int amplitude)
        {
            // The scaled threshold and the sweep values share a scale. At -64 dBm: 32 - 10 = 22.
            // If this falls outside 0..54, ItsAvgAmps is never written.
            int thresholdIndex = ItsDensityAmplitudeThreshold - ItsStartIndex;
            int sweepCount = ItsRecentSweeps.Count;

            signal += ItsMaxHoldAmplitudes[i, amplitude];

            if (amplitude == thresholdIndex)
                ItsAvgAmps[i] = signal / sweepCount;

            return signal;
        }


        /// <summary>
        /// Removes sweeps older than the averaging window
        /// </summary>
        /// <param name="spectrumData">activated device</param>
        private void DequeueDataThreadSafe([NotNull] SweepDataEventArgs spectrumData)
        {
            // Stops when the queue is empty or the oldest sweep is inside the window. With a 3 s
            // window and a new sweep at 10.0 s, sweeps before 7.0 s go; one at exactly 7.0 s
            // stays.
            while (CheckDequeueRequired(spectrumData))
            {
                SweepData sweep = ItsRecentSweeps.Dequeue();

                Remove(sweep);
            }
        }

        private bool CheckDequeueRequired([NotNull] SweepDataEventArgs spectrumData)
        {
            // empty queue
            SweepData firstSweep = ItsRecentSweeps.FirstOrDefault();
            SweepData lastSweep = spectrumData.ItsSweepData;

            // behave like the queue is empty if parameters are invalid
            if (lastSweep == null || firstSweep == null)
            {
                return false;
            }

            // remove old data if new data exceeds ItsAverageOverTime window
            return firstSweep.ItsTimestamp < lastSweep.ItsTimestamp.Subtract(ItsAverageOverTime);
        }

        /// <summary>
        /// Takes the counts of a dequeued sweep back out of the amplitude counts.
        /// </summary>
        /// <param name="sweep">A sweep of up-to-date spectrum analyzer data.</param>
        private void Remove([NotNull] SweepData sweep)
        {
            // Iterate the sweep
            for (int point = 0; point < ItsMaxHoldAmplitudes.GetLength(0); point++)
            {
                // Must clamp exactly like AddData, or the counts never return to zero.
                int j = sweep[point] - ItsStartIndex;
                if (j < 0)
                    j = 0;
                if (j >= ItsUserEndPositionIndex)
                    j = ItsUserEndPositionIndex;
                ItsMaxHoldAmplitudes[point, j] -= 1;
            }
        }

        /// <summary>
        /// Initialize density view.
        /// </summary>
        private void Init()
        {
            // Prism keeps a strong reference here, so the processor stays subscribed until
            // Dispose.
            ItsSweepDataAvailableSubscriptionToken = ItsEventAggregator.GetEvent<SweepDataAvailableEvent>().Subscribe(DataAvailable, true);
            // Weak reference, run on the publisher thread, and filtered to the average-over-time
            // key.
            ItsEventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(ApplySettingAverageForTime, ThreadOption.PublisherThread, false, (appSetting) => appSetting.Key == SettingsConstants.AVERAGE_OVER_TIME_KEY);
        }

        /// <summary>
        /// Initialize data and color map.
        /// </summary>
        private void InitPoints()
        {
            ItsPointsPerSweep = ItsDeviceConfig.ItsPointsPerSweep;
            float startFreqMhz = ItsDeviceConfig.ItsStartFreqKhz / 1000f;
            float stepSizeMhz = (float)ItsDeviceConfig.ItsStepSizeHz / 1000000f;

            // The 60 GHz band has its own frequency range.
            float bandLowFreqMhz = ItsChannelBand == 2 ? 57000f : 2400f;
            float bandHighFreqMhz = ItsChannelBand == 2 ? 71000f : 6000f;

            // A limit below the band's low edge means no limit. With the float.MaxValue default,
            // the band stays 2400..6000 MHz for bands 0 and 1. This overwrites the field, so it
            // persists across device changes.
            ItsMaximumColorMapMhz = ItsMaximumColorMapMhz < bandLowFreqMhz ? bandHighFreqMhz : ItsMaximumColorMapMhz;
            bandHighFreqMhz = ItsMaximumColorMapMhz < bandHighFreqMhz ? ItsMaximumColorMapMhz : bandHighFreqMhz;

            // Calculate the user's start position index for their start frequency setting.
            ItsUserStartPositionIndex = (int)((startFreqMhz - bandLowFreqMhz) / stepSizeMhz);
            // Calculate the maximum number of sweeps in the color map.
            ItsMaximumSweepCount = (uint)(ItsUserStartPositionIndex + (bandHighFreqMhz - bandLowFreqMhz) / stepSizeMhz + 1f);

            // Raw amplitudes 10..64 map to indexes 0..54, which gives 55 rows.
            int highestAmplitude = 64;
            ItsStartIndex = 10;
            ItsUserEndPositionIndex = highestAmplitude - ItsStartIndex;

            InitDataThreadSafe();
        }

        /// <summary>
        /// Initialize queue, data and color map arrays
        /// </summary>
        private void InitDataThreadSafe()
        {
            lock (this)
            {
                // One more than the highest index, so index 54 is valid.
                ItsEndIndex = ItsUserEndPositionIndex + 1;
                ItsMaxHoldColorMap = new float[(int)ItsMaximumSweepCount, ItsEndIndex];
                ItsMaxHoldAmplitudes = new float[(int)ItsPointsPerSweep, ItsEndIndex];
                ItsAvgAmps = new float[(int)ItsPointsPerSweep];
                ItsRecentSweeps = new Queue<SweepData>();
            }
        }

        /// <summary>
        /// Checks if passed in device config has the same path, otherwise starts listening to it
        /// </summary>
        /// <param name="config">has device config of the current spectrum analyzer</param>
        internal bool CheckDeviceConfigChanged([CanBeNull] IDeviceConfig config)
        {
            if (ItsDeviceConfig != null && ItsDeviceConfig.ItsDeviceIdentifier.ItsPath == config.ItsDeviceIdentifier.ItsPath)
            {
                return true;
            }

            // Runs on every device change and replaces any value applied at run time by
            // ApplySettingAverageForTime.
            LoadAverageOverTime();
            ItsDeviceConfig = config;
            InitPoints();
            return true;
        }

        /// <summary>
        /// Loads the average over time from settings.
        /// </summary>
        private void LoadAverageOverTime()
        {
            ItsAverageOverTime = TimeSpan.FromSeconds(3); // default it to 3 incase we fail to get it back

            if (ItsAppSettingsAccessor == null)
            {
                return;
            }
            int averageForTimeSeconds = ItsAppSettingsAccessor.ReadDefaultSetting<int>(SettingsConstants.AVERAGE_OVER_TIME_KEY);
            // A stored zero is treated as unset.
            if (averageForTimeSeconds != 0)
            {
                ItsAverageOverTime = TimeSpan.FromSeconds(averageForTimeSeconds);
            }
        }

        /// <summary>
        /// Dispose of event aggregator subscriptions.
        /// </summary>
        private void DisposeSubscriptions()
        {
            ItsEventAggregator.GetEvent<SweepDataAvailableEvent>().Unsubscribe(ItsSweepDataAvailableSubscriptionToken);
            // No token was kept for this subscription, so it is removed by delegate.
            ItsEventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Unsubscribe(ApplySettingAverageForTime);
        }
    }
}
