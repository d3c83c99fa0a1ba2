/*
 * Holds configuration values as plain fields behind get/set properties: the device model's
 * frequency limits in MHz, its RSSI ceiling and noise floor, its readings per sweep and an
 * RSSI-to-amplitude lookup table, plus a live-data flag and a noise floor in dBm. None of the
 * setters validate or convert anything, so the ranges between related values are up to the code
 * that fills them.
 */
namespace RalnoVan.View.DataContext
{
    /// <summary>
    /// This class is the domain and business logic of the configuration file for the MireNia.View.  Configurable parameters for the application, such as frequency span and readings per sweep are defined here.
    /// 
    /// </summary>
    public partial class ConfigDataDefinition
    {
        /// <summary>
        /// A fixed per-instance limit of 4096; nothing here checks ItsDeviceModelReadingsPerSweep
        /// against it.
        /// </summary>
        public readonly int ItsMaxReadingsPerSweep = 4096;
		private float _ItsDeviceModelMaxFrequencyMhz;
		private int _ItsDeviceModelMaxRssi;
		private float _ItsDeviceModelMinFrequencyMhz;
		private int _ItsDeviceModelNoiseFloorRssi;
		private int _ItsDeviceModelReadingsPerSweep;
		/// <summary>
		/// The getter returns the stored array itself, so changes made through the property alter
		/// the table every holder sees.
		/// </summary>
		private float[] _ItsDeviceModelRssiToAmpLookupTable;
		private bool _ItsIsLiveData;
		private float _ItsNoiseFloorDbm;

		public float ItsDeviceModelMaxFrequencyMhz
        {
            get { return _ItsDeviceModelMaxFrequencyMhz; }
            set { _ItsDeviceModelMaxFrequencyMhz = value; }
        }

        public int ItsDeviceModelMaxRssi
        {
            get { return _ItsDeviceModelMaxRssi; }
            set { _ItsDeviceModelMaxRssi = value; }
        }

        public float ItsDeviceModelMinFrequencyMhz
        {
            get { return _ItsDeviceModelMinFrequencyMhz; }
            set { _ItsDeviceModelMinFrequencyMhz = value; }
        }

        public int ItsDeviceModelNoiseFloorRssi
        {
            get { return _ItsDeviceModelNoiseFloorRssi; }
            set { _ItsDeviceModelNoiseFloorRssi = value; }
        }

        public int ItsDeviceModelReadingsPerSweep
        {
            get { return _ItsDeviceModelReadingsPerSweep; }
            set { _ItsDeviceModelReadingsPerSweep = value; }
        }

        public float[] ItsDeviceModelRssiToAmpLookupTable
        {
            get { return _ItsDeviceModelRssiToAmpLookupTable; }
            set { _ItsDeviceModelRssiToAmpLookupTable = value; }
        }

        public bool ItsIsLiveData
        {
            get { return _ItsIsLiveData; }
            set { _ItsIsLiveData = value; }
        }

        public float ItsNoiseFloorDbm
        {
            get { return _ItsNoiseFloorDbm; }
            set { _ItsNoiseFloorDbm = value; }
        }
    }
}
