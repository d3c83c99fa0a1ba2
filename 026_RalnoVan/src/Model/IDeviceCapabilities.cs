namespace RalnoVan.Model
{
    /// <summary>
    /// Describes the sweep limits and bands supported by a device
    /// </summary>
    public interface IDeviceCapabilities
    {
        /// <summary>
        /// Max is int while min is ushort, so step counts compare across different integer types.
        /// </summary>
        int MyMaxNumberOfSteps { get; }
        ushort MyMinNumberOfSteps { get; }
        float MyFrequencyMinHz { get; }
        float MyFrequencyMaxHz { get; }
        float MyReferenceFrequency { get; }
        float[] MyFilterBandwidthKhzArray { get; }
        int MyNumBands { get; }
        /// <summary>
        /// The only settable member; changing it selects which of MyNumBands bands applies.
        /// </summary>
        int MyBandIndex { get; set; }
    }
}
