/*
 * Holds a device's measurement limits. Each per-band quantity is kept as an array, and a scalar
 * getter exposes the entry for the current ItsBandIndex. Changing ItsBandIndex switches every
 * scalar getter to another band at once. The class is exported through MEF as IDeviceParameters.
 */
using RalnoVan.WiSpy.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.WiSpy.Configs
{
    [Export(typeof(IDeviceParameters))]
    public class DeviceParameters : IDeviceParameters
    {
        /// <summary>
        /// Counts only the entries in the max-frequency array, so the other per-band arrays are
        /// assumed to be at least that long.
        /// </summary>
        public int ItsNumberOfBands
        {
            get
            {
                return ItsFrequencyMaxHzForBand.Length;
            }
        }

        /// <summary>
        /// No range check is done here; a value outside any per-band array's bounds makes that
        /// getter throw IndexOutOfRangeException, and a null array throws NullReferenceException.
        /// </summary>
        public int ItsBandIndex
        {
            get;
            set;
        }

        public float ItsAmplitudeOffsetDbm { get; set; }

        public float ItsAmplitudeResolutionDbm { get; set; }

        public float ItsFrequencyMaxHz
        {
            get
            {
                return ItsFrequencyMaxHzForBand[ItsBandIndex];
            }
        }

        public float[] ItsFrequencyMaxHzForBand { get; set; }

        public float ItsFrequencyMinHz
        {
            get
            {
                return ItsFrequencyMinHzForBand[ItsBandIndex];
            }
        }

        public float[] ItsFrequencyMinHzForBand { get; set; }

        /// <summary>
        /// Virtual so that a subclass can compute or limit the point counts instead of storing
        /// them.
        /// </summary>
        public virtual ushort ItsMaxPointsPerSweep { get; set; }

        public virtual ushort ItsMinPointsPerSweep { get; set; }

        public byte ItsMaxRssi { get; set; }

        public float ItsMaxStepSizeKhz
        {
            get
            {
                return ItsMaxStepSizeKhzForBand[ItsBandIndex];
            }
        }

        public float[] ItsMaxStepSizeKhzForBand { get; set; }

        public float ItsMinStepSizeKhz
        {
            get
            {
                return ItsMinStepSizeKhzForBand[ItsBandIndex];
            }
        }

        public float[] ItsMinStepSizeKhzForBand { get; set; }

        public float ItsReferenceHz
        {
            get
            {
                return ItsReferenceHzForBand[ItsBandIndex];
            }
        }

        public float[] ItsReferenceHzForBand { get; set; }

        public float[] ItsResolutionBandwidthKhzArray
        {
            get
            {
                return ItsResolutionBandwidthKhzArrayForBand[ItsBandIndex];
            }
        }

        /// <summary>
        /// Jagged array: the outer index is the band and each inner array lists the resolution
        /// bandwidths offered for that band.
        /// </summary>
        public float[][] ItsResolutionBandwidthKhzArrayForBand { get; set; }

        public bool ItsSupportsDitheringFlag { get; set; }

        public bool ItsSupportsPingPongingFlag { get; set; }

        public int ItsNoiseFloorRssi
        {
            get
            {
                return ItsNoiseFloorRssiForBand[ItsBandIndex];
            }
        }

        public int[] ItsNoiseFloorRssiForBand { get; set; }
    }
}
