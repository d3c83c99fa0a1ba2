using System;
using Ralnovan.Language;

namespace RalnoVan.Model
{
    /// <summary>
    ///     DeviceModel encapsulates all of the data that defines a single type of hardware, to
    ///     separate 24X/DBx calculations
    /// </summary>
    public sealed class DeviceModel
    {
        /// <summary>
        ///     This buffer zone is subtracted from the low-end of the PowerTable to provide a more accurate view
        ///     down below -100dBm
        /// </summary>
        private const int MyTablebuffer = 25;

        /// <summary>
        /// Backing field for MyHardwareVersion. InitializeLookupTables switches on it, so it must
        /// be set before the tables are built.
        /// </summary>
        private HardwareVersion _myHardwareVersion;

        #region Properties

        /// <summary>
        ///     Gets or sets the version of hardware being used by the sweep object
        /// </summary>
        public HardwareVersion MyHardwareVersion
        {
            get { return _myHardwareVersion; }
            set { _myHardwareVersion = value; }
        }

        #endregion

        #region Hardware Defining Properties

        private float _myStartingFrequencyKhz;

        private float _myFrequencyResolutionHz;

        // This is the total readings per sweep, not the readings per step
        private int _myReadingsPerSweep;

        // Amplitude resolution is used to convert RSSI measurements into amplitude measurements
        private float _myAmplitudeResolutionDbm;
        private float _myAmplitudeOffsetDbm;

        private int _myRssiMax;

        private int _myDataCeiling;

        private int _myExpectedNoiseFloorRssi;

        // Lookup Tables
        private double[] _myRssiToPowerLookupTable;
        private float[] _myRssiToAmpLookupTable;

        #endregion

        #region Hardware Defining Properties

        /// <summary>
        ///     Default starting frequency of the sweep, in kHz.
        /// </summary>
        public float MyStartingFrequencyKhz
        {
            get { return _myStartingFrequencyKhz; }
            set { _myStartingFrequencyKhz = value; }
        }

        /// <summary>
        ///     Frequency resolution of a reading, in Hz.
        /// </summary>
        public float MyFrequencyResolutionHz
        {
            get { return _myFrequencyResolutionHz; }
            set { _myFrequencyResolutionHz = value; }
        }

        /// <summary>
        ///     How many readings exist for each sweep
        /// </summary>
        public int MyReadingsPerSweep
        {
            get { return _myReadingsPerSweep; }
            set { _myReadingsPerSweep = value; }
        }

        /// <summary>
        ///     Gets/Sets the amplitude offset in dBm
        /// </summary>
        public float MyAmplitudeOffsetDbm
        {
            get { return _myAmplitudeOffsetDbm; }
            set { _myAmplitudeOffsetDbm = value; }
        }

        /// <summary>
        ///     Gets/Sets the device dependant amplitude resolution to convert measured values to amplitude DBM value.
        /// </summary>
        public float MyAmplitudeResolutionDbm
        {
            get { return _myAmplitudeResolutionDbm; }
            set { _myAmplitudeResolutionDbm = value; }
        }

        /// <summary>
        ///     Gets or sets for the Max Rssi Values
        /// </summary>
        public int MyRssiMax
        {
            get { return _myRssiMax; }
            set { _myRssiMax = value; }
        }

        /// <summary>
        ///     Gets/Sets for the MinRssi Values (Data Ceiling)
        /// </summary>
        public int MyDataCeiling
        {
            get { return _myDataCeiling; }
            set { _myDataCeiling = value; }
        }

        /// <summary>
        ///     Gets or sets for the Expected noise floor
        /// </summary>
        public int MyExpectedNoiseFloorRssi
        {
            get { return _myExpectedNoiseFloorRssi; }
            set { _myExpectedNoiseFloorRssi = value; }
        }

        /// <summary>
        ///     Lookup table from rssi values to power in milliwatts
        /// </summary>
        public double[] MyRssiToPowerLookupTable
        {
            get { return _myRssiToPowerLookupTable; }
            private set { _myRssiToPowerLookupTable = value; }
        }

        /// <summary>
        ///     Amplitude Lookup Table
        /// </summary>
        public float[] MyRssiToAmpLookupTable
        {
            get { return _myRssiToAmpLookupTable; }
            private set { _myRssiToAmpLookupTable = value; }
        }
        #endregion

        #region Derived Getters (Hardware Defining Properties)

        /// <summary>
        ///     A quick getter to get the maximum amplitude of the device (Offset + Resolution * RssiMax)
        /// </summary>
        public float MyMaxAmplitudeDbm
        {
            // With offset -134 dBm, resolution 0.5 dBm and RssiMax 255, this gives -134 + 127.5 =
            // -6.5 dBm.
            get { return MyAmplitudeOffsetDbm + MyAmplitudeResolutionDbm * MyRssiMax; }
        }

        /// <summary>
        ///     Property for getting the minimum starting frequency, in MHZ.
        /// </summary>
        public float MyMinFrequencyMhz
        {
            get { return MyStartingFrequencyKhz / 1000; }
        }

        /// <summary>
        ///     Property for getting the maximum frequency, in MHZ.
        /// </summary>
        public float MyMaxFrequencyMhz
        {
            // The last reading sits (readings - 1) steps above the start. For example, start
            // 2400000 kHz, 256 readings and 333 Hz give (2400000 + 255 * 0.333) / 1000, about
            // 2400.085 MHz.
            get { return (MyStartingFrequencyKhz + (MyReadingsPerSweep - 1) * MyFrequencyResolutionHz / 1000) / 1000; }
        }

        /// <summary>
        ///     Property for getting the frequency resolution in MHZ.
        /// </summary>
        public float MyFrequencyResolutionMhz
        {
            get { return MyFrequencyResolutionHz / 1000000; }
        }

        #endregion

        /// <summary>
        ///     Fills out the rssi-to-power lookup table
        /// </summary>
        public void InitializeLookupTables()
        {
            // The noise floor is fixed per hardware version. An unknown version throws before
            // either table is reallocated, so any earlier tables stay in place.
            switch (MyHardwareVersion)
            {
                case HardwareVersion.WiSpy24X:
                    MyExpectedNoiseFloorRssi = 48;
                    break;
                case HardwareVersion.WiSpyDBx:
                    MyExpectedNoiseFloorRssi = 68;
                    break;
                default:
                    throw new ApplicationException(Lang.T(Strings.String052));
            }

            // Both tables get RssiMax + MyTablebuffer entries, so they can be indexed the same
            // way. With RssiMax 255 that is 280 entries, indices 0 to 279.
            MyRssiToPowerLookupTable = new double[MyRssiMax + MyTablebuffer];
            MyRssiToAmpLookupTable = new float[MyRssiMax + MyTablebuffer];
            for (var i = 0; i < MyRssiToPowerLookupTable.Length; i++)
            {
                // measured dBm for this rssi value
                var dbm = i*MyAmplitudeResolutionDbm - 134;

                // Scales dBm to bels, so that 10^x below gives milliwatts. For example, -134 dBm
                // becomes -13.4, and 10^-13.4 mW.
                var modelledAmplitudeAccurateDbm = dbm*0.1;

                // we then convert this back to mWatts
                var modelledAmplitudeAccurateMilliwatts = Math.Pow(10, modelledAmplitudeAccurateDbm);

                // We then drop these full-accuracy mWatt numbers into the lookup table

                MyRssiToPowerLookupTable[i] = modelledAmplitudeAccurateMilliwatts;
                // Unlike the power table, this uses the configured offset rather than the fixed
                // -134. For example, i = 10 with 0.5 and -134 gives -129 dBm.
                MyRssiToAmpLookupTable[i] = i*MyAmplitudeResolutionDbm + MyAmplitudeOffsetDbm;
            }
        }
    }// Device Model
}// Namespace
