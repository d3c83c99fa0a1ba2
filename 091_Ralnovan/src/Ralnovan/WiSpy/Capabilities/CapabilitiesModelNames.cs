namespace RalnoVan.WiSpy.Capabilities
{
    /// <summary>
    /// The names the older 026 device model (RalnoVan.Model.IDeviceCapabilities: its Wi-Spy devices and sweep settings)
    /// reads the same limits under; each is this capability set's own value, the filter bandwidths its resolution
    /// bandwidths.
    /// </summary>
    public sealed partial class CapabilitiesDbx : RalnoVan.Model.IDeviceCapabilities
    {
        public int MyMaxNumberOfSteps { get { return ItsMaxNumberOfSteps; } }

        public ushort MyMinNumberOfSteps { get { return ItsMinNumberOfSteps; } }

        public float MyFrequencyMinHz { get { return ItsFrequencyMinHz; } }

        public float MyFrequencyMaxHz { get { return ItsFrequencyMaxHz; } }

        public float MyReferenceFrequency { get { return ItsReferenceFrequency; } }

        public float[] MyFilterBandwidthKhzArray { get { return ItsResolutionBandwidthKhzArray; } }

        public int MyNumBands { get { return ItsNumBands; } }

        public int MyBandIndex
        {
            get { return ItsBandIndex; }
            set { ItsBandIndex = value; }
        }
    }

    /// <summary>
    /// As <see cref="CapabilitiesDbx"/>: the older 026 names over this capability set's own values.
    /// </summary>
    public sealed partial class Capabilities24X : RalnoVan.Model.IDeviceCapabilities
    {
        public int MyMaxNumberOfSteps { get { return ItsMaxNumberOfSteps; } }

        public ushort MyMinNumberOfSteps { get { return ItsMinNumberOfSteps; } }

        public float MyFrequencyMinHz { get { return ItsFrequencyMinHz; } }

        public float MyFrequencyMaxHz { get { return ItsFrequencyMaxHz; } }

        public float MyReferenceFrequency { get { return ItsReferenceFrequency; } }

        public float[] MyFilterBandwidthKhzArray { get { return ItsResolutionBandwidthKhzArray; } }

        public int MyNumBands { get { return ItsNumBands; } }

        public int MyBandIndex
        {
            get { return ItsBandIndex; }
            set { ItsBandIndex = value; }
        }
    }
}
