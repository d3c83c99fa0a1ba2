/*
 * Builds a density view of spectrum sweeps for one channel band: each device bin keeps a tally of
 * how often each reading value was seen, and that tally is turned into a color map, the latest
 * readings and per-bin averages. Sweep-data events for the band drive everything.
 * OnSweepDataReceived first sets the device geometry through UpdateDeviceSettings, which sizes
 * every buffer, and only then runs ProcessSweepData to remove old sweeps and add new ones. The
 * tally grid is changed from parallel loops, with each cell update made under a lock on the
 * instance. Clear and live-status events call Reset, and Dispose drops the subscriptions held by
 * token.
 */
using System;
using System.Threading.Tasks;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Inssider.Events;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Services;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.Inssider.Services
{
    public class TonicSweepDataProcessor : IDisposable
    {
        uint channelBand;
        uint densityDataLength;
        int device_points;
        float device_StartFrequency;
        uint device_StepSize;
        /// <summary>
        /// Row in colorMap where the band's first bin lands when the device starts above the band;
        /// 0 otherwise.
        /// </summary>
        int sweepIndex_start;
        /// <summary>
        /// Reading value that maps to tally column 0; readings are shifted down by it before use as
        /// a column.
        /// </summary>
        int sweepIndex_end;
        int sweepIndex_length;
        /// <summary>
        /// Highest tally column index; each grid row has visibleWidth + 1 columns.
        /// </summary>
        internal int visibleWidth;
        float start_MHz;
        float end_MHz;
        float[,] colorMap;
        float[] currentRssi;
        /// <summary>
        /// Tally grid indexed [device bin, reading column]; a cell counts the held sweeps whose
        /// reading fell in that column.
        /// </summary>
        internal float[,] sweepGrid;
        internal float[] sampleValues;
        /// <summary>
        /// Column, before subtracting sweepIndex_end, at which the running column sum is captured
        /// into sampleValues.
        /// </summary>
        int densityDataWindowLength;
        bool isPaused;
        IDeviceConfig selectedDevice;
        IEventAggregator eventAggregator;
        SubscriptionToken evt_SweepDataAltered;
        SubscriptionToken evt_LiveStatusChanged;
        float rssi_multiplier;
        float addition;
        /// <summary>
        /// Count of leading device bins that fall below the band start and are skipped when reading
        /// sweeps.
        /// </summary>
        int deviceIndexPadding;
        public float[,] ItsColorMap { get { return colorMap; } }
        public float[] ItsCurrentRssi { get { return currentRssi; } }

        public int ItsDeviceIndexPadding
        {
            get { return deviceIndexPadding; }
            private set { deviceIndexPadding = value; }
        }
        public HardwareVersion ItsHardwareVersion { get; private set; }

        /// <summary>
        /// Subscribes before the frequency range is set, so the band limits come only from
        /// channelBand.
        /// </summary>
        public TonicSweepDataProcessor(IEventAggregator eventAggregator, uint channelBand)
        {
            this.eventAggregator = eventAggregator;
            this.channelBand = channelBand;
            SubscribeToEvents();
            UpdateFrequencyRange();
        }

        void UpdateFrequencyRange()
        {
            ChannelBand channkleBand = channelBand.GetWiFiChannelBand();
            start_MHz = channkleBand.GetLowestFrequencyInMHz();
            end_MHz = channkleBand.GetHighestFrequencyInMHz();
        }

        void UpdateRssiMultiplier()
        {
            // The multiplier and the addition are picked from different constants for WiSpyDBx
            // hardware than for other hardware.
            rssi_multiplier = ItsHardwareVersion != HardwareVersion.WiSpyDBx ? EmbeddedData.GetFloat(1) : EmbeddedData.GetFloat(2);
            addition = ItsHardwareVersion == HardwareVersion.WiSpyDBx ? EmbeddedData.GetFloat(4) : EmbeddedData.GetFloat(3);

            // Truncated toward zero by the int cast.
            densityDataWindowLength = (int)((EmbeddedData.GetFloat(5) - rssi_multiplier) / addition);
        }

        /// <summary>
        /// Handles the event for incoming sweep data.
        /// </summary>
        /// <param name="sweepDataMessage"></param>
        void OnSweepDataReceived(SweepDataAlteredEventArgs<SweepDataElement> sweepDataMessage)
        {
            // Getting the last message in the queue
            ISessionInfo data = sweepDataMessage.ItsSessionInfo;
            // Sweeps for other bands, or with no session info, are ignored so each instance only
            // sees its own band.
            if (data == null || data.ItsChannelBand != this.channelBand)
                return;

            string bandDescription = String.Format("Channel band {0}", channelBand);
            ItsHardwareVersion = data.ItsHardwareVersion;

            // Live data reconfigures only when the device changes; recorded session data
            // reconfigures on every message.
            if (data.ItsLiveFlag)
            {
                IDeviceConfig currentDevice = data.ItsDeviceConfig;
                // Devices are compared by serial number, so a new config object for the same
                // device does not reallocate buffers.
                if (!IsSelectedDevice(currentDevice))
                {
                    // With no device, the settings and buffers stay as they were and the sweep is
                    // still processed below.
                    if (currentDevice == null)
                    {
                        Log.Verbose(String.Concat("Device ID for: none, on ", bandDescription, "."));
                    }
                    else
                    {
                        Log.Debug(String.Format("{0}: New device selected, start: {1} kHz, points: {2}",
                            bandDescription, currentDevice.ItsStartFreqKhz, currentDevice.ItsPointsPerSweep));

                        // Must run before UpdateDeviceSettings so densityDataWindowLength matches
                        // the hardware version just read.
                        UpdateRssiMultiplier();
                        selectedDevice = currentDevice;
                        UpdateDeviceSettings(selectedDevice.ItsPointsPerSweep, selectedDevice.ItsStartFreqKhz, selectedDevice.ItsStepSizeHz);
                    }
                }
            }
            else
            {
                Log.Debug(String.Format("{0}: Session data received, channel band: {1}, points: {2}",
                    bandDescription, data.ItsChannelBand, data.ItsReadingsPerSweep));

                UpdateRssiMultiplier();
                UpdateDeviceSettings((ushort)data.ItsReadingsPerSweep, data.ItsStartingFrequencyKhz, (uint)data.ItsStepSizeHz);
            }

            // Runs only after the settings above, so the buffers already match this sweep's
            // geometry.
            ProcessSweepData(sweepDataMessage);
            eventAggregator.GetEvent<NewDensityDataAvailableEvent>().Publish(channelBand);
        }

        bool IsSelectedDevice(IDeviceConfig device)
        {
            // A null on either side counts as a change, so after Reset the next live device is set
            // up again.
            if (selectedDevice == null || device == null)
                return false;

            DeviceIdentifier identifier = selectedDevice.ItsDeviceIdentifier;
            string selectedIdentifier = identifier.ItsSerialNumber;
            identifier = device.ItsDeviceIdentifier;
            return selectedIdentifier == identifier.ItsSerialNumber;
        }

        void SubscribeToEvents()
        {
            // Only the sweep-data and live-status tokens are kept; these are the two that
            // UnsubscribeFromEvents releases.
            evt_SweepDataAltered = eventAggregator.GetEvent<SweepDataAlteredEvent>().Subscribe(OnSweepDataReceived, true);
            eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(OnClearAllDataRequested);
            evt_LiveStatusChanged = eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(OnLiveStatusChanged, true);
            eventAggregator.GetEvent<ClearSweepDataRequestEvent>().Subscribe(OnClearSweepDataRequested);
        }

        void UnsubscribeFromEvents()
        {
            // Each token is nulled after unsubscribing, so calling Dispose a second time does
            // nothing more.
            if (evt_SweepDataAltered != null)
            {
                eventAggregator.GetEvent<SweepDataAlteredEvent>().Unsubscribe(evt_SweepDataAltered);
                evt_SweepDataAltered = null;
            }

            if (evt_LiveStatusChanged != null)
            {
                eventAggregator.GetEvent<LiveStatusChangedEvent>().Unsubscribe(evt_LiveStatusChanged);
                evt_LiveStatusChanged = null;
            }
        }

        void OnClearSweepDataRequested(EventArgs arg)
        {
            Reset();
        }

        void OnClearAllDataRequested(EventArgs arg)
        {
            Reset();
            // Restores start_MHz and end_MHz from the band in addition to clearing the view data.
            UpdateFrequencyRange();
        }

        void OnLiveStatusChanged(bool live)
        {
            // A non-live status pauses per-sweep publishing in ProcessSweepData, while the tally
            // still updates.
            isPaused = live == false;
            Reset();
        }

        void ProcessSweepData(SweepDataAlteredEventArgs<SweepDataElement> eventArgs)
        {
            if (eventArgs == null)
                return;

            // Removed sweeps undo the tally that SetTally added, using the same column clamping,
            // so each cell keeps a count of the sweeps still held. Sweeps run in parallel and can
            // land on the same cell, so each change to a cell is made under the lock.
            Parallel.ForEach(eventArgs.ItsRemovedData, element =>
            {
                Parallel.For(0, element.ItsPayloadCount, binIndex =>
                {
                    // Same column mapping as SetTally, so a removed sweep subtracts from exactly
                    // the cells it was added to.
                    int column = element[binIndex] - sweepIndex_end;
                    if (column < 0)
                        column = 0;
                    if (column >= visibleWidth)
                        column = visibleWidth;

                    lock (this)
                        sweepGrid[binIndex, column] -= EmbeddedData.GetFloat(8);
                });
            });

            Parallel.ForEach(eventArgs.ItsAddedData, element =>
            {
                AddSweep(element, eventArgs.ItsTotalSweepCount);

                // The published sampleValues array is shared and may be rewritten by later sweeps.
                if (!isPaused)
                    eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>()
                        .Publish(new ChannelSweepData(selectedDevice, element, sampleValues));
            });
        }

        void AddSweep([NotNullAttribute] SweepDataElement element, int sweepCount)
        {
            // A fresh grid is built for each sweep, and rows the loop does not write stay zero.
            float[,] gridValues = new float[(int)densityDataLength, sweepIndex_length];
            // The peak is read from the tally before this sweep is added to it.
            float offsetValue = FindPeakRssi(element);

            Parallel.For(0, sweepGrid.GetLength(0), row =>
            {
                // Device bins beyond the band length are tallied but not copied to currentRssi.
                if (row < densityDataLength)
                    currentRssi[row] = element[row + ItsDeviceIndexPadding];

                SetTally(element, row);
                UpdateColorMapRow(row, gridValues, offsetValue, sweepCount);
            });

            // Swapped in only after every row is filled, so readers of ItsColorMap never see a
            // half-built grid.
            colorMap = gridValues;
        }

        void UpdateColorMapRow(int row, [NotNullAttribute] float[,] grid, float offsetValue, int sweepCount)
        {
            float cumulative = EmbeddedData.GetFloat(6);
            // Walks from the highest column down, so each cell's hue reflects the sum of tallies
            // at and above its column.
            for (int column = visibleWidth; column >= 0; column--)
            {
                // Rows that would fall past the band's end in the color map are skipped.
                if (row + sweepIndex_start >= grid.GetLength(0))
                    continue;

                cumulative = AccumulateColumn(cumulative, row + ItsDeviceIndexPadding, column, sweepCount);
                // Columns are left uncolored until the running sum exceeds the threshold constant.
                if (cumulative <= EmbeddedData.GetFloat(6))
                    continue;

                Color color = ColorCalculator.GetColor(cumulative, EmbeddedData.GetFloat(6), sweepCount);
                double saturation = EmbeddedData.GetDouble(1);

                float hue = color.GetHue();
                // Brightness grows with this cell's own tally relative to the peak, clamped by
                // AccumulateClamped.
                double brightness = AccumulateClamped(sweepGrid[row + ItsDeviceIndexPadding, column], offsetValue);
                // The light scheme swaps the roles: the tally drives saturation and brightness is
                // held fixed.
                if (ColorCalculator.LightColorScheme)
                {
                    saturation = brightness;
                    brightness = EmbeddedData.GetDouble(1);
                }

                grid[row + sweepIndex_start, column] = ColorCalculator.HsvToArgb(hue, saturation, brightness);
            }
        }

        float AccumulateColumn(float cumulative, int row, int column, int sweepCount)
        {
            // For example, with densityDataWindowLength 60 and sweepIndex_end 10, the sum is
            // captured at column 50.
            int lastColumn = densityDataWindowLength - sweepIndex_end;

            cumulative += sweepGrid[row, column];
            // Dividing by sweepCount turns the sum into an average over the held sweeps;
            // sampleValues is indexed by device bin.
            if (column == lastColumn)
                sampleValues[row] = cumulative / sweepCount;

            return cumulative;
        }

        internal double AccumulateClamped(float value, float divisor)
        {
            // Starts at the lower bound and adds value/divisor only above the threshold, then
            // clamps to the range between the two constants.
            float result = EmbeddedData.GetFloat(7);
            if (value > EmbeddedData.GetFloat(6))
                result = result + value / divisor;

            if (result > EmbeddedData.GetFloat(8))
                result = EmbeddedData.GetFloat(8);
            if (result < EmbeddedData.GetFloat(7))
                result = EmbeddedData.GetFloat(7);

            return result;
        }

        internal float FindPeakRssi([NotNullAttribute] SweepData data)
        {
            float peak = EmbeddedData.GetFloat(8);
            // Only one fixed column is scanned, at visibleWidth divided by a constant, across the
            // sweep's payload rows.
            int column = visibleWidth / EmbeddedData.GetInt(6);

            for (int row = 0; row < data.ItsPayloadCount; row++)
            {
                if (peak < sweepGrid[row, column])
                    peak = sweepGrid[row, column];
            }

            return peak;
        }

        void SetTally([NotNullAttribute] SweepData data, int binIndex)
        {
            // Out-of-range readings are clamped into the first or last column rather than dropped.
            int column = data[binIndex] - sweepIndex_end;
            if (column < 0)
                column = 0;
            if (column >= visibleWidth)
                column = visibleWidth;

            lock (this)
                sweepGrid[binIndex, column] += EmbeddedData.GetFloat(8);
        }

        void AllocateBuffers()
        {
            // Locked so the arrays are not replaced while a parallel tally update holds the lock.
            lock (this)
            {
                sweepIndex_length = visibleWidth + 1;
                sweepGrid = new float[device_points, sweepIndex_length];
                sampleValues = new float[device_points];
                colorMap = new float[(int)densityDataLength, sweepIndex_length];
                currentRssi = new float[(int)densityDataLength];
            }
        }

        void UpdateDeviceSettings(ushort points, float startFrequency, uint stepSize)
        {
            device_points = points;

            float deviceStartMHz = startFrequency / EmbeddedData.GetFloat(9);
            float stepMHz = (float)stepSize / EmbeddedData.GetFloat(10);
            device_StartFrequency = startFrequency;
            device_StepSize = stepSize;

            // For example, a band starting at 2400 MHz and a device starting at 2390 MHz with 0.5
            // MHz steps give padding 20 and sweepIndex_start 0.
            ItsDeviceIndexPadding = deviceStartMHz < start_MHz ? (int)((start_MHz - deviceStartMHz) / stepMHz) : 0;
            // If the device starts above the band, its first bin is placed this many rows into the
            // color map and padding stays 0.
            sweepIndex_start = start_MHz <= deviceStartMHz ? (int)((deviceStartMHz - start_MHz) / stepMHz) : 0;
            // Band span in steps plus the start offset plus a constant gives the color map's row
            // count.
            densityDataLength = (uint)(sweepIndex_start + (end_MHz - start_MHz) / stepMHz + EmbeddedData.GetFloat(8));

            int upperIndex = ItsHardwareVersion == HardwareVersion.WiSpyDBx ? EmbeddedData.GetInt(7) : EmbeddedData.GetInt(7);
            sweepIndex_end = ItsHardwareVersion == HardwareVersion.WiSpyDBx ? EmbeddedData.GetInt(8) : EmbeddedData.GetInt(8);
            // visibleWidth sets the tally column count, so it must be set before AllocateBuffers.
            visibleWidth = upperIndex - sweepIndex_end;

            // Reallocation discards the existing tally, so each settings update restarts
            // accumulation.
            AllocateBuffers();
        }

        #region Reset Data and Dispose
        /// <summary>
        /// Empties the view arrays and forgets the device, so the next sweep re-runs device setup
        /// and reallocates buffers.
        /// </summary>
        public void Reset()
        {
            colorMap = new float[0, 0];
            currentRssi = new float[0];
            selectedDevice = null;
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
        #endregion
    }
}
