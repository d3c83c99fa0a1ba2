/*
 * Reports the fixed limits of a single-band device to IDeviceCapabilities callers: a 2.3e9 to
 * 2.6e9 Hz range, 1 to 256 steps, a 27e6 reference frequency and its own sixteen-entry bandwidth
 * table. Every scalar property forwards to a per-band array indexed by ItsBandIndex, which stays
 * 0, so each array's single element is the value used. The arrays are rebuilt on each get, so
 * holding or editing one has no effect on the object.
 */
using System;
namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// DeviceCompatibilities for the 2400-2600 Mhz DSSS Classic (and probably 802.11x DSSS only) and Classic II series
    /// </summary>
    [Serializable]
    public sealed partial class Capabilities24X : IDeviceCapabilities
    {
        #region Properties

        public int ItsBandIndex
        {
            // Fixed at 0; the single band is the only valid index for the one-element arrays.
            get { return 0; }
            // Assignments are silently ignored, so a caller that sets a band and reads it back
            // still sees 0.
            set { }
        }

        public float ItsFrequencyMaxHz
        {
            // Example: element 0 of { 2.6e9f } yields 2.6e9 Hz.
            get { return ItsFrequencyMaxHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMaxHzForBand
        {
            // A new array per call; shrinking it to zero elements would make the indexed getters
            // throw.
            get { return new[] { 2.6e9f}; }
        }

        public float ItsFrequencyMinHz
        {
            get { return ItsFrequencyMinHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMinHzForBand
        {
            get { return new float[] { 2.3e9f}; }
        }

        public int ItsMaxNumberOfSteps
        {
            // Lower than the 4096 reported by the other single-band classes in this namespace.
            get { return 256; }
        }

        public float ItsMaxStepSizeKhz
        {
            get { return ItsMaxStepSizeKhzForBand[ItsBandIndex]; }
        }

        public float[] ItsMaxStepSizeKhzForBand
        {
            get { return new[] { 421.051f}; }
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
            get { return new[] { 26.367f }; }
        }

        public int ItsNumBands
        {
            // Has to equal the element count of each per-band array.
            get { return 1; }
        }

        public float ItsReferenceFrequency
        {
            get { return ItsReferenceFrequencyForBand[ItsBandIndex]; }
        }

        public float[] ItsReferenceFrequencyForBand
        {
            // Returned in Hz as one element per band, read through ItsReferenceFrequency at index
            // 0.
            get { return new[] { 27e6f }; }
        }

        public float[] ItsResolutionBandwidthKhzArray
        {
            get { return ItsResolutionBandwidthKhzArrayForBand[ItsBandIndex]; }
        }

        public float[][] ItsResolutionBandwidthKhzArrayForBand
        {
            get
            {
                // Sixteen kHz values in descending order, held as the sole inner array for band 0.
                return new[]
                           {
                               new[]
                                   {
                                       843.75f, 675.0f, 562.5f, 482.143f, 421.875f, 337.5f, 281.25f, 241.071f, 210.938f,
                                       168.75f, 140.625f, 120.536f, 105.469f, 84.375f, 70.312f, 60.268f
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
