/*
 * Holds the data StandardDeviationView draws: per-step arrays for the mean, standard deviation and
 * the bounds at half, one, one and a half and two deviations. It also carries the sweep counts and
 * the floor and ceiling levels in both RSSI and dBm.
 */
namespace RalnoVan.View
{
    public class StandardDeviationLinePackage
    {
        #region Accessors
        public int ItsSweepCount { get; set; }
        /// <summary>
        /// The view scales points with the Rssi floor and ceiling but labels its axis with the Dbm
        /// floor and ceiling. Each array is read for ItsReadingsPerSweep entries.
        /// </summary>
        public int ItsDataCeilingRssi { get; set; }
        public double[] ItsHalfSdAboveLine { get; set; }
        public double[] ItsHalfSdBelowLine { get; set; }
        public double[] ItsMeanLine { get; set; }
        public float ItsNoiseFloorRssi { get; set; }
        public double[] ItsOneAndOneHalfSdAboveLine { get; set; }
        public double[] ItsOneAndOneHalfSdBelowLine { get; set; }
        public double[] ItsOneSdAboveLine { get; set; }
        public double[] ItsOneSdBelowLine { get; set; }
        public int[] ItsPointsAboveNoiseFloorArray { get; set; } // sweeps above noise floor
        public int ItsReadingsPerSweep { get; set; }
        public int[] ItsRssiPerStep { get; set; }
        public double[] ItsStdDevLine { get; set; }
        public double[] ItsTwoSdAboveLine { get; set; }
        public double[] ItsTwoSdBelowLine { get; set; }
        public float ItsMaxDbm { get; set; }
        public float ItsDataCeilingDbm { get; set; }
        public float ItsNoiseFloorDbm { get; set; }
        public float ItsMaxAmplitudeDbm { get; set; } // in dBm
        #endregion
    }
}
