using System;

namespace RalnoVan.Tonic.Common.Enums
{
    /// <summary>
    /// The sources or kind of a capture. Sources combine as flags (Wi-Fi frames and a spectrum
    /// analyzer may capture together); None is no source.
    /// </summary>
    [Flags]
    public enum TonicCaptureType
    {
        None = 0,
        Dot11 = 1,
        SpectrumAnalyzer = 2,
        Packet = 4,
        Spectrum = 8,
        Analysis = 16,
        LiveCapture = 32,
        Open = 64,
        PcapCrafter = 128,
        Default = 256,

        // The event graph's (066) name for a spectrum analyzer (sweep device) capture
        SweepDevice = SpectrumAnalyzer,

        // The time graphs' (066) name for a live capture
        Live = LiveCapture
    }
}
