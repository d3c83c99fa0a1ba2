/*
 * Summarises the sweep readings that fall inside one channel and writes the results onto the
 * channel: average, current and max power, noise floor and a grade.
 * CalculateSpectrumDataForChannel resets the running totals and walks each step index in the
 * channel, adding to the totals from the density trace and the density map. It then derives every
 * result by dividing those totals by NumReadings. The totals are fields shared by these methods,
 * so the internal Calculate methods rely on that loop having run first.
 */
using System;
using RalnoVan.Controller;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View.DataContext;

namespace RalnoVan.Services
{
    public class ChannelSpectrumDataCalculator
    {
        /// <summary>
        /// First density map row counted toward the closeness factor; rows below it are ignored.
        /// </summary>
        internal int MaxGradeResolution = 100;
        readonly SweepDeviceSessionInfo _sweepDeviceSessionInfo;
        readonly DensityTraceDefinition _densityTraceDefinition;
        readonly DensityMapDefinition _densityMapDefinition; 
        internal double TotalLinearPower;
        internal float TotalGrade;
        internal double TotalMaxPower;
        internal double TotalCurrentPower;
        internal float TotalClosenessTrackingFactor;
        internal int NumReadings;
        internal double[] PowerValTable;
        internal float[] AmpValTable;

        public ChannelSpectrumDataCalculator(SweepDeviceSessionInfo sweepDeviceSessionInfo ,DensityTraceDefinition densityTraceDefinition, DensityMapDefinition densityMapDefinition)
        {
            _sweepDeviceSessionInfo = sweepDeviceSessionInfo;
            _densityTraceDefinition = densityTraceDefinition;
            _densityMapDefinition = densityMapDefinition;
        }


        public void CalculateSpectrumDataForChannel( ChanChannel channel, int totalDataCountForSession)
        {
            TotalLinearPower = 0;
            TotalGrade = 0;
            TotalMaxPower = 0;
            TotalCurrentPower = 0;
            TotalClosenessTrackingFactor = 0;

            PowerValTable = _sweepDeviceSessionInfo.ItsRssiToPowerLookupTable;
            AmpValTable = _sweepDeviceSessionInfo.ItsRssiToAmpLookupTable;

            int ChannelMinIndex = _sweepDeviceSessionInfo.MhzToStepIndex(channel.ItsMinFreqMhz);
            int ChannelMaxIndex = _sweepDeviceSessionInfo.MhzToStepIndex(channel.ItsMaxFreqMhz); 

            // Zeroed first, so a channel outside the sweep, or one whose loop throws, keeps a
            // grade of 0. Its dBm values are left as they were.
            channel.ItsGrade = 0;

            if (ChannelMinIndex < 0  || ChannelMaxIndex > _sweepDeviceSessionInfo.ItsReadingsPerSweep )
            {
                return;
            }

            // A channel ending at the session's top frequency, one step past the last reading,
            // takes the readings up to the last one.
            if (ChannelMaxIndex == _sweepDeviceSessionInfo.ItsReadingsPerSweep && ChannelMinIndex < ChannelMaxIndex)
            {
                ChannelMaxIndex--;
            }

            // Counts both ends, as the loop below does, so averages are taken over the readings
            // summed; e.g. indices 10–14 give 5, and 5 are summed.
            NumReadings = ChannelMaxIndex - ChannelMinIndex + 1;
            // For example, indices 10–14 give 5 readings and a centre of 12.
            int CenterIndex = ChannelMinIndex + NumReadings / 2;

            try
            {
                for (uint i = (uint) ChannelMinIndex; i <= ChannelMaxIndex; i++)
                {
                    CalculateDensityTraceTotals(i);
                    CalculateDensityMapTotals(i, CenterIndex);
                }
            }
            catch (NullReferenceException)
            {
                return;
            }
            catch (IndexOutOfRangeException)
            {
                return;
            }


            // Power is summed and averaged in linear units. Only here are the averages converted
            // back to amplitudes through the lookup tables.
            CalculateAverageLinearPower(channel);
            CalculateCurrentLinearPower(channel);
            CalculateTotalMaxPower(channel);
            CalculateNoiseFloor(channel);
            CalculateTopoRank(channel, totalDataCountForSession);
        }

        internal void CalculateTopoRank(ChanChannel channel, int dataCountForSession)
        {
            // For example, a closeness factor of 250 over 5 readings, with a data count of 100,
            // gives (1 − 0.5) × 100 = 50. Results below 0 are clamped to 0.
            channel.ItsGrade = Math.Max((1 - TotalClosenessTrackingFactor / NumReadings / dataCountForSession) * 100, 0);
        }

        internal void CalculateNoiseFloor(ChanChannel channel)
        {
            // The truncated average of the per-step average RSSI indexes the amplitude table.
            // Indices outside the table are clamped to its ends.
            var index = (int)(TotalGrade / NumReadings);

            if (index >= AmpValTable.Length)
                index = AmpValTable.Length - 1;
            else if (index < 0)
                index = 0;

            channel.ItsNoiseFloorDbm = AmpValTable[index];
        }
        internal void CalculateTotalMaxPower(ChanChannel channel)
        {
            channel.ItsMaxDbm = LookupPower(TotalMaxPower / NumReadings);
        }

        internal void CalculateCurrentLinearPower(ChanChannel channel)
        {
            channel.ItsCurrentDbm = LookupPower(TotalCurrentPower / NumReadings);
        }

        internal void CalculateAverageLinearPower(ChanChannel channel)
        {
            channel.ItsAverageDbm = LookupPower(TotalLinearPower / NumReadings);
        }

        private float LookupPower(double currentPowerLevel)
        {
            // Expects PowerValTable sorted in ascending order. An exact match uses its own index;
            // otherwise, the complemented BinarySearch result picks the first larger entry, and
            // that entry's amplitude is returned.
            var index = Array.BinarySearch(PowerValTable, currentPowerLevel);

            return AmpValTable[index < 0 ? ~index : index];
        }

        internal void CalculateDensityMapTotals(uint step, int centerIndex)
        {
            if (_densityTraceDefinition == null) return;

            // Weights steps by their distance from the centre. With a centre of 12 and 5 readings,
            // step 12 gets 1.5 and step 10 gets 1.1.
            var RideWeight = 1.5f - Math.Abs(centerIndex - step)/(float)NumReadings;

            // Rows run from MaxGradeResolution up to and including the step's max RSSI. When that
            // max is below the start, the step adds nothing.
            for (int X = MaxGradeResolution;
                 X <= _densityTraceDefinition.ItsMaxRssiPerStep[step];
                 X++)
            {
                int mapData = _densityMapDefinition.ItsRawDensityMap[step, X];

                // For example, row 110 at 0.5 dB resolution weighs 10 × 0.5 × 0.03 + 1 = 1.15, so
                // higher rows count more.
                var rowWeight = (X - MaxGradeResolution) * _sweepDeviceSessionInfo.ItsAmplitudeResolutionDbm * 0.03f + 1;

                TotalClosenessTrackingFactor += mapData * rowWeight * RideWeight;
            }
        }

        internal void CalculateDensityTraceTotals(uint step)
        {
            if (_densityTraceDefinition == null) return;

            // The averaged RSSI is rounded to an int so it can index the RSSI-to-power table.
            // Current and max RSSI are used as indices directly.
            var roundedAverage = (int)Math.Round(_densityTraceDefinition.ItsAveragePowerInRssiPerStep[step]);

            TotalLinearPower = TotalLinearPower + PowerValTable[roundedAverage];
            TotalCurrentPower = TotalCurrentPower + PowerValTable[_densityTraceDefinition.ItsCurrentRssiPerStep[step]];
            TotalMaxPower = TotalMaxPower + PowerValTable[_densityTraceDefinition.ItsMaxRssiPerStep[step]];

            TotalGrade = TotalGrade + _densityTraceDefinition.ItsAverageRssiPerStep[step];
        }
    }
}
