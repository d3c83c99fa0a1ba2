/*
 * Mutable holder for waterfall data: one float row of amplitudes and one int row of RSSI values
 * per sweep line, the readings per sweep, the expected noise floor and ceiling in RSSI, and the
 * current and maximum number of lines. Nothing is validated, and both lists stay null until
 * assigned.
 */
using System.Collections.Generic;


namespace RalnoVan.Controller
{
    public class WaterfallDataDefinition
    {
        #region Fields and Properties

        List<float[]> _itsAmplitudeMap;

        public List<float[]> ItsAmplitudeMap
        {
            get { return _itsAmplitudeMap; }
            set { _itsAmplitudeMap = value; }
        }

        int _itsDeviceModelReadingsPerSweep;

        public int ItsDeviceModelReadingsPerSweep
        {
            get { return _itsDeviceModelReadingsPerSweep; }
            set { _itsDeviceModelReadingsPerSweep = value; }
        }

        int _itsExpectedCeilingRssi;

        public int ItsExpectedCeilingRssi
        {
            get { return _itsExpectedCeilingRssi; }
            set { _itsExpectedCeilingRssi = value; }
        }

        int _itsExpectedNoiseFloorRssi;

        public int ItsExpectedNoiseFloorRssi
        {
            get { return _itsExpectedNoiseFloorRssi; }
            set { _itsExpectedNoiseFloorRssi = value; }
        }

        int _maxWaterfallLines;

        public int ItsMaxWaterfallLines
        {
            get { return _maxWaterfallLines; }
            set { _maxWaterfallLines = value; }
        }

        int _numberOfWaterfallLines;

        public int ItsNumberOfWaterfallLines
        {
            get { return _numberOfWaterfallLines; }
            set { _numberOfWaterfallLines = value; }
        }

        List<int[]> _itsRssiMap;

        public List<int[]> ItsRssiMap
        {
            get { return _itsRssiMap; }
            set { _itsRssiMap = value; }
        }
        #endregion
    }
}
