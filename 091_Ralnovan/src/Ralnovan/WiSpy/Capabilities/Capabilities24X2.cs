/*
 * Supplies single-band device limits through IDeviceCapabilities, with values identical to
 * Capabilities24I: 2.3e9 to 2.7e9 Hz, up to 4096 steps, a 24e6 reference frequency and no
 * dithering. Each scalar getter indexes its per-band array with ItsBandIndex, which is always 0,
 * so it returns that array's only element. Because each per-band getter allocates a new array, the
 * values cannot be altered through a returned reference.
 */
using System;
namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// DeviceCompatibilities for the 2400-2482 Mhz DSSS Classic II, Spy, and Spy2
    /// </summary>
    [Serializable]
    public sealed class Capabilities24X2 : IDeviceCapabilities
    {
        #region Properties

        public int ItsBandIndex
        {
            // Always 0; with one band there is no other valid index into the per-band arrays.
            get { return 0; }
            // The value is dropped, so assigning a band here never changes any capability that is
            // read.
            set { }
        }

        public float ItsFrequencyMaxHz
        {
            // Example: { 2.7e9f }[0] gives 2.7e9 Hz.
            get { return ItsFrequencyMaxHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMaxHzForBand
        {
            get { return new[] { 2.7e9f}; }
        }

        public float ItsFrequencyMinHz
        {
            get { return ItsFrequencyMinHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMinHzForBand
        {
            // Newly allocated on each read; an empty array would make ItsFrequencyMinHz throw
            // IndexOutOfRangeException.
            get { return new float[] { 2.3e9f }; }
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
            // Stays consistent with the one-element length of every per-band array.
            get { return 1; }
        }

        public float ItsReferenceFrequency
        {
            get { return ItsReferenceFrequencyForBand[ItsBandIndex]; }
        }

        public float[] ItsReferenceFrequencyForBand
        {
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
                // Jagged array with one inner array of sixteen descending kHz values, returned by
                // ItsResolutionBandwidthKhzArray for band 0.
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
            // Fixed at false for this device.
            get { return false; }
        }

        #endregion
    }
}
