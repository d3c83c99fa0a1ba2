namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// Frequency, step and filter limits of one analyzer model, per band; the band in use is chosen
    /// with ItsBandIndex.
    /// </summary>
    public interface IDeviceCapabilities
    {
        int ItsBandIndex { get; set; }

        float ItsFrequencyMaxHz { get; }

        float[] ItsFrequencyMaxHzForBand { get; }

        float ItsFrequencyMinHz { get; }

        float[] ItsFrequencyMinHzForBand { get; }

        int ItsMaxNumberOfSteps { get; }

        float ItsMaxStepSizeKhz { get; }

        float[] ItsMaxStepSizeKhzForBand { get; }

        ushort ItsMinNumberOfSteps { get; }

        float ItsMinStepSizeKhz { get; }

        float[] ItsMinStepSizeKhzForBand { get; }

        int ItsNumBands { get; }

        float ItsReferenceFrequency { get; }

        float[] ItsReferenceFrequencyForBand { get; }

        float[] ItsResolutionBandwidthKhzArray { get; }

        float[][] ItsResolutionBandwidthKhzArrayForBand { get; }

        bool ItsSupportsDitheringFlag { get; }
    }
}
