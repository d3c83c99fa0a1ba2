using System;

namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// Capabilities and limits of one analyzer, given once overall and once per band; the per-band
    /// arrays hold one entry for each of ItsNumberOfBands bands.
    /// </summary>
    public interface IDeviceParameters
    {
        #region device communications constants
        /// <summary>
        /// number of sweep "bands" or types the device can support
        /// </summary>
        int ItsNumberOfBands { get; }

        /// <summary>
        /// current band (freq range) of sweep.
        /// </summary>
        int ItsBandIndex { get; set; }

        /// <summary>
        /// Frequency maximum for hopping bands, in Hz
        /// </summary>
        float ItsFrequencyMaxHz { get; }

        /// <summary>
        /// Per-band maximum frequency in Hz, looked up by band index.
        /// </summary>
        float[] ItsFrequencyMaxHzForBand { get; }

        /// <summary>
        /// Frequency minimum for hopping bands, in Hz
        /// </summary>
        float ItsFrequencyMinHz { get; }

        /// <summary>
        /// Per-band minimum frequency in Hz, looked up by band index.
        /// </summary>
        float[] ItsFrequencyMinHzForBand { get; }

        /// <summary>
        /// maximum number of points per sweep
        /// </summary>
        UInt16 ItsMaxPointsPerSweep { get; }

        /// <summary>
        /// minimum number of points per sweep
        /// </summary>
        UInt16 ItsMinPointsPerSweep { get; }

        /// <summary>
        /// maximum rssi value that device can measure (rssi is in dBm by _default_)
        /// </summary>
        Byte ItsMaxRssi { get; }

        /// <summary>
        /// maximum step size for a single point
        /// </summary>
        float ItsMaxStepSizeKhz { get; }

        /// <summary>
        /// Per-band maximum step size in kHz, looked up by band index.
        /// </summary>
        float[] ItsMaxStepSizeKhzForBand { get; }

        /// <summary>
        /// minimum step size for a single point
        /// </summary>
        float ItsMinStepSizeKhz { get; }

        /// <summary>
        /// Per-band minimum step size in kHz, looked up by band index.
        /// </summary>
        float[] ItsMinStepSizeKhzForBand { get; }

        /// <summary>
        /// reference #
        ///  Device will scan clockwise starting by this frequency.
        /// </summary>
        float ItsReferenceHz { get; }

        /// <summary>
        /// Per-band reference frequency in Hz where the scan starts.
        /// </summary>
        float[] ItsReferenceHzForBand { get; }

        /// <summary>
        /// suggested (not guaranteed) resolution bandwidth KHz, should be available as array of bw(khz)
        /// </summary>
        float[] ItsResolutionBandwidthKhzArray { get; }

        /// <summary>
        /// Per-band list of suggested resolution bandwidths in kHz; the outer index is the band.
        /// </summary>
        float[][] ItsResolutionBandwidthKhzArrayForBand { get; }

        /// <summary>
        /// flag indicating whether or not device supports dithering
        /// </summary>
        bool ItsSupportsDitheringFlag { get; }

        /// <summary>
        /// flag indicating whether or not device supports ping-ponging
        /// </summary>
        bool ItsSupportsPingPongingFlag { get; }

        /// <summary>
        /// theoretical limit of the device's sensitivity
        /// </summary>
        int ItsNoiseFloorRssi { get; }

        /// <summary>
        /// Per-band noise floor as an RSSI value.
        /// </summary>
        int[] ItsNoiseFloorRssiForBand { get; }

        /// <summary>
        /// Offset and resolution used to turn a raw RSSI byte into dBm.
        /// </summary>
        float ItsAmplitudeOffsetDbm { get; }
        float ItsAmplitudeResolutionDbm { get; }
        #endregion
    }
}
