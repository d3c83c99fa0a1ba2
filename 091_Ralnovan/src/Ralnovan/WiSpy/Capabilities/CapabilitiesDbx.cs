using System;
using RalnoVan.WiSpy.Devices;
namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// DeviceCompatibilities for the 2400-2600 Mhz and 4900-6000 Mhz dual-band DSSS Classic (and probably 802.11x DSSS only)
    /// </summary>
    [Serializable]
    public sealed partial class CapabilitiesDbx : IDeviceCapabilities
    {
        #region Member data

        /// <summary>
        /// A new instance starts on band 1, the 4.9 to 6 GHz range, not band 0. Callers that want
        /// the 2.4 GHz band must set the index explicitly.
        /// </summary>
        private int _myBand = 1;

        #endregion

        #region Properties

        /// <summary>
        /// Value used to access the correct set of device capabilities 
        /// for devices that support multiple bands.
        /// </summary>
        /// <value> An integer representing the current band
        /// band 0 is the 2400 MHz band, band 1 is the 5800Mhz band for WiSpyDBx </value>
        public int ItsBandIndex
        {
            get { return _myBand; }
            set
            {
                // This rejects any index outside 0 to ItsNumBands-1, which is 0 or 1 here. The
                // throw happens before the field is written, so the previous band stays selected
                // on failure.
                if (value < 0 || value >= ItsNumBands)
                    throw new Exception("Invalid Frequency Band");
                _myBand = value;
            }
        }

        /// <summary>
        ///  Read-only property to see the Maximum Frequency (Hz) the Device can handle
        /// </summary>
        public float ItsFrequencyMaxHz
        {
            // This and the other single-value properties follow ItsBandIndex. Reading them after a
            // band change gives that band's limits.
            get { return ItsFrequencyMaxHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMaxHzForBand
        {
            // Entries are ordered by band index: index 0 is 2.4 GHz and index 1 is 5 GHz. Every
            // ForBand array here must keep that order and hold ItsNumBands entries.
            get { return new[] { 2.6e9f, 6e9f }; }
        }

        /// <summary>
        ///  Read-only property to see the Minimum Frequency (Hz) the Device can handle
        /// </summary>
        public float ItsFrequencyMinHz
        {
            get { return ItsFrequencyMinHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMinHzForBand
        {
            get { return new[] { 2.3e9f, 4.9e9f }; }
        }

        /// <summary>
        /// Read-Only value for the Maximum Number of Steps the Device can Handle
        /// </summary>
        public int ItsMaxNumberOfSteps
        {
            get { return 4096; }
        }

        /// <summary>
        /// Read-Only value for the Maximum Increment+/-  in KHz the device can handle
        /// </summary>
        public float ItsMaxStepSizeKhz
        {
            get { return ItsMaxStepSizeKhzForBand[ItsBandIndex]; }
        }

        public float[] ItsMaxStepSizeKhzForBand
        {
            // The 5 GHz band allows steps of up to 2994.141 kHz, against 405.457 kHz at 2.4 GHz.
            get { return new[] { 405.457f, 2994.141f }; }
        }

        /// <summary>
        /// Read-Only value for the Minimum Number of Steps the Device can Handle
        /// </summary>
        public ushort ItsMinNumberOfSteps
        {
            get { return 1; }
        }

        /// <summary>
        /// Read-Only value for the Minimum Increment+/-  in KHz the device can handle
        /// </summary>
        public float ItsMinStepSizeKhz
        {
            get { return ItsMinStepSizeKhzForBand[ItsBandIndex]; }
        }

        public float[] ItsMinStepSizeKhzForBand
        {
            get { return new[] { 25.391f, 23.438f }; }
        }

        public int ItsNumBands
        {
            get { return 2; }
        }

        /// <summary>
        /// Read-Only Property for the Crystal Oscillator Base Reference Frequency
        /// </summary>
        public float ItsReferenceFrequency
        {
            get { return ItsReferenceFrequencyForBand[ItsBandIndex]; }
        }

        public float[] ItsReferenceFrequencyForBand
        {
            // Each band has its own reference: 26 MHz for band 0 and 24 MHz for band 1.
            get { return new[] { 26e6f, 24e6f }; }
        }

        /// <summary>
        /// Read-Only Array Value for the Eligible Resolution Bandwidth (Kilohertz) settings for the Device
        /// </summary>
        public float[] ItsResolutionBandwidthKhzArray
        {
            get { return ItsResolutionBandwidthKhzArrayForBand[ItsBandIndex]; }
        }

        /// <summary>
        /// There is one inner array per band, in band-index order. Each runs from the widest
        /// bandwidth to the narrowest.
        /// </summary>
        public float[][] ItsResolutionBandwidthKhzArrayForBand
        {
            get
            {
                return new[]
                           {
                               new[]
                                   {
                                       812.5f, 650.0f, 541.667f, 464.286f, 406.25f, 325.0f, 270.833f, 232.143f, 203.125f,
                                       162.5f, 135.417f, 116.071f, 101.563f, 81.25f, 67.708f, 58.036f
                                   },
                               new[]
                                   {
                                       750.0f, 600.0f, 500.0f, 428.571f, 375.0f, 300.0f, 250.0f, 214.286f, 187.5f, 150.0f,
                                       125.0f, 107.143f, 93.75f, 75.0f, 62.5f, 53.571f
                                   }
                           };
            }
        }

        /// <summary>
        /// Read-Only Value for whether the device supports dithering.
        /// </summary>
        public bool ItsSupportsDitheringFlag
        {
            get
            {
                // This dual-band model never reports dithering support. The Dbx2 model does.
                return false;
            }
        }

        #endregion
    }
}
