/*
 * Reports the fixed capabilities of a single-band device to IDeviceCapabilities callers. Its range
 * is 783e6 to 928e6 Hz, with up to 4096 steps; its step sizes, 24e6 reference frequency and
 * bandwidth table match Capabilities24I. Scalar properties look up their per-band arrays at
 * ItsBandIndex, which is always 0. Each per-band array is rebuilt per call, so callers get a
 * private copy. The class is internal, so only code in its own assembly can name it.
 */
using System;
namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// DeviceCompatibilities for the 900-928 Mhz DSSS Classic (and probably 802.11x DSSS only) and Classic II series
    /// </summary>
    [Serializable]
    internal sealed class Capabilities900x : IDeviceCapabilities
    {
        #region Properties

        public int ItsBandIndex
        {
            // Always 0, the only index the one-element per-band arrays allow.
            get { return 0; }
            // Any assigned band is thrown away, so reads never depend on it.
            set { }
        }

        public float ItsFrequencyMaxHz
        {
            // Example: element 0 of the array below is 928e6, so this returns 928e6 Hz.
            get { return ItsFrequencyMaxHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMaxHzForBand
        {
            // The constant sum is evaluated as float: 924e6 + 4e6 gives 928e6 Hz.
            get { return new[] { 924e6f + 4e6f}; }
        }

        public float ItsFrequencyMinHz
        {
            get { return ItsFrequencyMinHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMinHzForBand
        {
            // A fresh one-element array; removing its element would make ItsFrequencyMinHz throw.
            get { return new float[] { 783e6f }; }
        }

        public int ItsMaxNumberOfSteps
        {
            get { return 4096; }
        }

        public float ItsMaxStepSizeKhz
        {
            get { return ItsMaxStepSizeKhzForBand[ItsBandIndex]; }
        }

        public float[] ItsMaxStepSizeKhzForBand
        {
            get { return new[] { 374.268f}; }
        }

        public ushort ItsMinNumberOfSteps
        {
            get { return 1; }
        }

        public float ItsMinStepSizeKhz
        {
            get { return ItsMinStepSizeKhzForBand[ItsBandIndex]; }
        }

        public float[] ItsMinStepSizeKhzForBand
        {
            get { return new[] { 23.438f }; }
        }

        public int ItsNumBands
        {
            // Must match the length of every per-band array, which here is one.
            get { return 1; }
        }

        public float ItsReferenceFrequency
        {
            get { return ItsReferenceFrequencyForBand[ItsBandIndex]; }
        }

        public float[] ItsReferenceFrequencyForBand
        {
            // In Hz, read by ItsReferenceFrequency through index 0.
            get { return new[] { 24e6f }; }
        }

        public float[] ItsResolutionBandwidthKhzArray
        {
            get { return ItsResolutionBandwidthKhzArrayForBand[ItsBandIndex]; }
        }

        public float[][] ItsResolutionBandwidthKhzArrayForBand
        {
            get
            {
                // One inner array of sixteen kHz values from largest to smallest, returned as a
                // new object on every get.
                return new[]
                           {
                               new[]
                                   {
                                       750.0f, 600.0f, 500.0f, 428.571f, 375.0f, 300.0f, 250.0f, 214.286f, 187.5f, 150.0f,
                                       125.0f, 107.143f, 93.75f, 75.0f, 62.5f, 53.571f
                                   }
                           };
            }
        }

        public bool ItsSupportsDitheringFlag
        {
            get { return false; }
        }

        #endregion
    }
}
