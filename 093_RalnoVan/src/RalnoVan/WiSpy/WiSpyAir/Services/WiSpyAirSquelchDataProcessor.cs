/*
 * Holds squelch state for two bands, with amplitude bins, histograms and thresholds each kept in
 * arrays indexed by band.
 */
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using System.Collections.Generic;

namespace RalnoVan.WiSpy.WiSpyAir.Services
{
    public class WiSpyAirSquelchDataProcessor
    {
        public WiSpyAirSquelchDataProcessor()
        { }

        public bool ItsSquelchInitializationCompletedFlag { get; private set; }

        protected const int NUMBER_OF_BANDS = 2;

        protected const float SQUELCH_PERCENTAGE = 2f;
        /// <summary>
        /// Only the outer per-band array is allocated here; each band's inner arrays stay null
        /// until assigned.
        /// </summary>
        byte[][][] _ItsAmplitudeBins = new byte[NUMBER_OF_BANDS][][];

        SortedList<int, int>[] _ItsHistogram = new SortedList<int, int>[NUMBER_OF_BANDS];
        int[] _ItsSquelchThreshold = { 0, 0 };
        byte _ItsRbw = RbwInKhzKey.kRbw_100;
        int _ItsStartFrequencySpan;
        int _ItsStopFrequencySpan;
        int _ItsNumberOfBinsSpan;
        /// <summary>
        /// Any caller may set the band index, but only derived classes can read it.
        /// </summary>
        public byte ItsCurrentBandIndex { protected get; set; }
    }
}
