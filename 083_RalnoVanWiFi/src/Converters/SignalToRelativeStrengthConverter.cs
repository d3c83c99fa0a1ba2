/*
 * Buckets a signal reading into a strength level by fixed thresholds.
 */
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Converters
{
    public class SignalToRelativeStrengthConverter
    {
        /// <summary>
        /// Worked examples: -100 or below gives Weak, -80 gives Medium, -60 gives Strong, and
        /// anything above -55 gives Amazing.
        /// </summary>
        public static SignalStrengthEnum Convert(float signal)
        {
            if (signal <= -100)
                return SignalStrengthEnum.Weak;

            if (signal <= -75)
                return SignalStrengthEnum.Medium;

            if (signal <= -55)
                return SignalStrengthEnum.Strong;

            if (signal <= -20)
                return SignalStrengthEnum.Amazing;

            return SignalStrengthEnum.Amazing;
        }
    }
}
