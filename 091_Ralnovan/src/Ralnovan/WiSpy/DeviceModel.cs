/*
 * Holds one spectrum device's sweep layout and amplitude scaling, works out frequency and
 * amplitude limits from them, and builds lookup tables indexed by RSSI. The loader sets the plain
 * properties first. InitializeLookupTables must run after MyHardwareVersion, MyRssiMax,
 * MyAmplitudeResolutionDbm and MyAmplitudeOffsetDbm are set, because it sizes and fills both
 * tables from those values.
 */
using System;
using Ralnovan.WiSpy;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;

namespace RalnoVan.WiSpy
{
    public sealed class DeviceModel
    {
        #region Public Constructors

        public DeviceModel ()
        {
        }

        #endregion Public Constructors

        #region Private Fields

        /// <summary>
        /// Extra slots past MyRssiMax in each lookup table; with MyRssiMax at 256, both tables hold
        /// 281 entries.
        /// </summary>
        private const int MyTablebuffer = 25;

        #endregion Private Fields

        #region Public Properties

        public float MyAmplitudeOffsetDbm { get; set; }
        public float MyAmplitudeResolutionDbm { get; set; }
        public int MyDataCeiling { get; set; }
        public int MyExpectedNoiseFloorRssi { get; set; }
        public float MyFrequencyResolutionHz { get; set; }

        public float MyFrequencyResolutionMhz
        {
            // Converts Hz to MHz; 1000000 Hz gives 1.
            get { return MyFrequencyResolutionHz / 1000000; }
        }

        public HardwareVersion MyHardwareVersion { get; set; }

        public float MyMaxAmplitudeDbm
        {
            // Top of the amplitude range: offset -100, resolution 0.5 and RssiMax 200 give -100 +
            // 0.5 * 200 = 0 dBm.
            get { return MyAmplitudeOffsetDbm + MyAmplitudeResolutionDbm * MyRssiMax; }
        }

        public float MyMaxFrequencyMhz
        {
            get
            {
                // Frequency of the last reading: the start plus (readings - 1) steps, with the Hz
                // step divided by 1000 to get kHz, then the sum in MHz. Start 2400000 kHz, 100
                // readings and a 1000000 Hz step give (2400000 + 99 * 1000) / 1000 = 2499 MHz.
                return (MyStartingFrequencyKhz + (MyReadingsPerSweep - 1)*MyFrequencyResolutionHz/1000)/1000;
            }
        }

        public float MyMinFrequencyMhz
        {
            get { return MyStartingFrequencyKhz/1000; }
        }

        public int MyReadingsPerSweep { get; set; }
        public int MyRssiMax { get; set; }
        /// <summary>
        /// Stays null until InitializeLookupTables runs; the index is an RSSI value.
        /// </summary>
        public float[] MyRssiToAmpLookupTable { get; private set; }
        public double[] MyRssiToPowerLookupTable { get; private set; }
        public float MyStartingFrequencyKhz { get; set; }

        #endregion Public Properties

        #region Public Methods

        public void InitializeLookupTables ()
        {
            // The switch only sets the expected noise floor. Any version not listed throws here,
            // before the tables are touched, so they keep their earlier contents.
            switch (MyHardwareVersion) {
                case HardwareVersion.WiSpy24X:
                    MyExpectedNoiseFloorRssi = 48;
                    break;

                case HardwareVersion.WiSpyDBx:
                case HardwareVersion.WiSpy900X:
                case HardwareVersion.WiSpy24I:
                case HardwareVersion.WiSpy24X2:
                case HardwareVersion.WiSpyDBx2:
                case HardwareVersion.WiSpy950X:
                case HardwareVersion.WiSpyBootloader:
                    MyExpectedNoiseFloorRssi = 68;
                    break;

                default:
                    throw new ApplicationException("unsupported device");
            }
            // Both arrays are rebuilt on every call, so a later change to MyRssiMax has no effect
            // until this method runs again.
            MyRssiToPowerLookupTable = new double[MyRssiMax + MyTablebuffer];
            MyRssiToAmpLookupTable = new float[MyRssiMax + MyTablebuffer];

            for (int index = 0; index < MyRssiToPowerLookupTable.Length; index++) {
                // The power table uses a fixed -134 base instead of MyAmplitudeOffsetDbm and
                // converts dBm to milliwatts as 10^(dBm/10). With resolution 0.5, index 68 gives
                // 34 - 134 = -100 dBm, which is 1e-10 mW.
                double dBm = index * MyAmplitudeResolutionDbm - 134;
                double pow = dBm * 0.1;
                double amplitudeMw = Math.Pow(10.0, pow);
                MyRssiToPowerLookupTable[index] = amplitudeMw;
                // The amplitude table is linear in dBm from MyAmplitudeOffsetDbm; offset -100 and
                // resolution 0.5 give -95 at index 10.
                MyRssiToAmpLookupTable[index] = index * MyAmplitudeResolutionDbm + MyAmplitudeOffsetDbm;
            }
        }

        #endregion Public Methods
    }
}
