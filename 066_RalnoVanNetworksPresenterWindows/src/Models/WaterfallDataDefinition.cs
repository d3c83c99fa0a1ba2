using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Settings and maps for one waterfall, sized from the selected device's readings per sweep and
    /// its expected RSSI range. It only holds values and performs no checks.
    /// </summary>
    public class WaterfallDataDefinition
    {
        /// <summary>
        /// 2D array with the size of the map where each cell holds a float for the
        /// canonical firmware amplitude
        /// </summary>
        private List<float[]> amplitudeMap;

        /// <summary>
        /// The device readings per sweep reported by the device for the selected sweep
        /// through their device models.
        /// </summary>
        private int deviceModelReadingsPerSweep;

        /// <summary>
        /// The expected ceiling rssi for the device selected.
        /// </summary>
        private int expectedCeilingRssi;

        /// <summary>
        /// The expected noise floor rssi for the device selected.
        /// </summary>
        private int expectedNoiseFloorRssi;

        /// <summary>
        /// How many total waterfall lines should be made for the Waterfall map
        /// </summary>
        private int maxWaterfallLines;

        /// <summary>
        /// The number of waterfall lines that we need to allocate for the current Rssi map.
        /// This holds how many waterfall lines that were MADE by the sweeps (thus not all of
        /// these lines should be filled in).
        /// </summary>
        private int numberOfWaterfallLines;

        /// <summary>
        /// 2D array with the size of the map where each cell holds an int for the
        /// canonical firmware, -128 from RSSI dBm, which is offset to not interfere with the markers.
        /// </summary>
        private List<int[]> rssiMap;

        /// <summary>
        /// The list is handed out and stored by reference, so callers share one instance with this
        /// object.
        /// </summary>
        public List<float[]> ItsAmplitudeMap
        {
            get
            {
                return amplitudeMap;
            }

            set
            {
                amplitudeMap = value;
            }
        }

        public int ItsDeviceModelReadingsPerSweep
        {
            get
            {
                return deviceModelReadingsPerSweep;
            }

            set
            {
                deviceModelReadingsPerSweep = value;
            }
        }

        public int ItsExpectedCeilingRssi
        {
            get
            {
                return expectedCeilingRssi;
            }

            set
            {
                expectedCeilingRssi = value;
            }
        }

        public int ItsExpectedNoiseFloorRssi
        {
            get
            {
                return expectedNoiseFloorRssi;
            }

            set
            {
                expectedNoiseFloorRssi = value;
            }
        }

        public int ItsMaxWaterfallLines
        {
            get
            {
                return maxWaterfallLines;
            }

            set
            {
                maxWaterfallLines = value;
            }
        }

        /// <summary>
        /// This may be larger than the number of lines that actually hold data; see the field
        /// summary above.
        /// </summary>
        public int ItsNumberOfWaterfallLines
        {
            get
            {
                return numberOfWaterfallLines;
            }

            set
            {
                numberOfWaterfallLines = value;
            }
        }

        /// <summary>
        /// The list is handed out and stored by reference, so edits made by a caller show up here.
        /// </summary>
        public List<int[]> ItsRssiMap
        {
            get
            {
                return rssiMap;
            }

            set
            {
                rssiMap = value;
            }
        }
    }
}
