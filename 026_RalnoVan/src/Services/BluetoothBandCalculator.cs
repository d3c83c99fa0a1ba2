/*
 * Decides whether a frequency span overlaps the Bluetooth range enough to count. It fails when
 * both ends lie below the range or both lie above it. Otherwise, the clipped and rounded span,
 * counting both ends, must exceed 5 MHz.
 */
using System;

namespace RalnoVan.Services
{
    /// <summary>
    /// Separated out of bluetooth spectrum analyzer view model.
    /// Handled the low/high band calculation, as well as the 
    /// absolute 2402-2480 range.
    /// </summary>
    public class BluetoothBandCalculator
    {
        public static bool InBand(float minFreqencyMhz, float maxFreqencyMhz)
        {
            var adjustedMin = GetAdjustedMinFrequency(minFreqencyMhz);
            var adjustedMax = GetAdjustedMaxFrequency(maxFreqencyMhz);

            var tooLow = minFreqencyMhz < 2402f &&
                         maxFreqencyMhz < 2402f;
            var tooHigh = minFreqencyMhz > 2480f &&
                          maxFreqencyMhz > 2480f;

            // For example, 2400–2405 clips to 2402–2405, which gives 4 and so false. 2470–2490
            // clips to 2470–2480, which gives 11 and so true.
            var inBluetoothBand = (adjustedMax - adjustedMin) + 1 > 5f;

            return !tooLow && !tooHigh && inBluetoothBand;
        }

        private static float GetAdjustedMaxFrequency(float maxFreqencyMhz)
        {
            return (float)Math.Round(Math.Min(maxFreqencyMhz, 2480f));
        }

        private static float GetAdjustedMinFrequency(float minFreqencyMhz)
        {
            return (float)Math.Round(Math.Max(minFreqencyMhz, 2402f));
        }
    }
}
