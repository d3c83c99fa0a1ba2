namespace RalnoVan.WiPry.Helper
{
    /// <summary>
    /// Helper utility functions: the settling delay of a resolution filter.
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// Gets the time a resolution filter of the given bandwidth needs to settle, in microseconds:
        /// one over the bandwidth (a time-bandwidth product of one), e.g. 100 kHz gives 10 us.
        /// </summary>
        /// <param name="filterBandwidthHz">Filter bandwidth measured in Hz.</param>
        /// <returns>The delay in microseconds; zero for no bandwidth.</returns>
        public static float GetDelayMicroSecondForFilterBandwidth(float filterBandwidthHz)
        {
            // A zero or negative bandwidth has no settling time (and would divide to infinity).
            if (filterBandwidthHz <= 0)
            {
                return 0f;
            }

            return MILLION / filterBandwidthHz;
        }
    }
}
