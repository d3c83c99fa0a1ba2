/*
 * Supplies fixed single-band limits through IDeviceCapabilities: a 9.4e8 to 9.7e8 Hz range and up
 * to 4096 steps. Its step sizes, 27e6 reference frequency and bandwidth table are the same as in
 * Capabilities24X. Each scalar property reads its per-band array at ItsBandIndex, which is fixed
 * at 0, and each of those arrays is created anew on every get. The class is internal and cannot be
 * used outside its assembly.
 */
using System;
namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// DeviceCompatibilities for the 950-968 Mhz DSSS Classic (and probably 802.11x DSSS only) and Classic II series
    /// </summary>
    [Serializable]
    internal sealed class Capabilities950x : IDeviceCapabilities
    {
        #region Properties

        public int ItsBandIndex
        {
            // Always 0; there is one band and one element per array.
            get { return 0; }
            // Setting a band does nothing, so ItsBandIndex reads back as 0 regardless.
            set { }
        }

        public float ItsFrequencyMaxHz
        {
            // Example: { 9.7e8f }[0] gives 9.7e8 Hz.
            get { return ItsFrequencyMaxHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMaxHzForBand
        {
            // A fresh array per call; an empty one would make the indexed getter throw
            // IndexOutOfRangeException.
            get { return new[] { 9.7e8f}; }
        }

        public float ItsFrequencyMinHz
        {
            get { return ItsFrequencyMinHzForBand[ItsBandIndex]; }
        }

        public float[] ItsFrequencyMinHzForBand
        {
            get { return new float[] { 9.4e8f }; }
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
            // Paired by index with the minimum step size below; both are in kHz.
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
            // Has to equal the element count of every per-band array.
            get { return 1; }
        }

        public float ItsReferenceFrequency
        {
            get { return ItsReferenceFrequencyForBand[ItsBandIndex]; }
        }

        public float[] ItsReferenceFrequencyForBand
        {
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
                // Sixteen descending kHz values for band 0, supplied as a new jagged array on each
                // read.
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
