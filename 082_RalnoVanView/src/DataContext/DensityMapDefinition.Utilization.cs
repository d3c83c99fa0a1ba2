namespace RalnoVan.View.DataContext
{
    /// <summary>
    /// What the density data processor hands on beside the maps (the sweeps counted per frequency
    /// step, the utilization tallies) and what the density controller sets from the session (the
    /// expected noise floor); DensityView colours and inspects the map with them.
    /// </summary>
    public partial class DensityMapDefinition
    {
        public int ItsExpectedNoiseFloorRssi { get; set; }

        /// <summary>Utilization tallies per [frequency step, RSSI].</summary>
        public int[,] ItsRawUtilizationMap { get; set; }

        /// <summary>Sweeps counted per frequency step.</summary>
        public int[] ItsSweepCountList { get; set; }

        /// <summary>The normalized density (0 to 1) at a frequency step and RSSI row.</summary>
        public float GetNormalizedDensityData(int frequencyIndex, int rssiIndex)
        {
            return ItsNormalizedDensityMap[frequencyIndex, rssiIndex];
        }
    }
}
