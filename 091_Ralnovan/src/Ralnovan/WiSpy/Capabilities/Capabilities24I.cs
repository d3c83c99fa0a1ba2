/*
 * Reports fixed limits for a single-band device through IDeviceCapabilities: frequency range, step
 * counts, step sizes, reference frequency, resolution bandwidths and dithering support. Each
 * scalar property reads its matching per-band array at ItsBandIndex, which is always 0, so every
 * lookup resolves to the only element. The per-band getters build a new array on every call, so a
 * caller that edits a returned array never changes what later reads return.
 */
using System;
namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// DeviceCompatibilities for the 2400-2482
    /// </summary>
    [Serializable]
    public sealed class Capabilities24I : IDeviceCapabilities
    {
        
        #region Properties

        public int ItsBandIndex
        {
            // Always 0, which matches the one-element per-band arrays; the setter discards
            // whatever it is given, so the band can never be switched.
            get { return 0; }
            set { }
        }

        public float ItsFrequencyMaxHz
        {
            // Example: index 0 of { 2.7e9f } gives a maximum of 2.7e9 Hz.
            get { return ItsFrequencyMaxHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMaxHzForBand
        {
            // The array must have at least ItsBandIndex + 1 elements; an empty one would make
            // ItsFrequencyMaxHz throw IndexOutOfRangeException.
            get { return new[] { 2.7e9f}; }
        }

        public float ItsFrequencyMinHz
        {
            get { return ItsFrequencyMinHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMinHzForBand
        {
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
            // Must agree with the length of every per-band array below, each of which holds one
            // element.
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
                // One inner array of sixteen bandwidths in kHz, ordered from largest to smallest;
                // ItsResolutionBandwidthKhzArray hands back this freshly built inner array.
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
