using System;

namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// Sweep settings of the current device generation (SweepSettingsV3, SweepSettingsV4,
    /// SweepSettings24X): frequencies in hertz, the block sent to the device, and the check that
    /// a device can take them.
    /// </summary>
    public interface ISweepSettings : ICloneable
    {
        byte MyDitherSteps { get; set; }

        byte MyDwellTime { get; set; }

        string MyName { get; set; }

        uint MyReadingsPerSweep { get; }

        float MyResolutionBandwidthHz { get; }

        float MyStartFrequencyHz { get; set; }

        float MyStepSizeHz { get; }

        float MyStopFrequencyHz { get; set; }

        byte MySweepConfigTag { get; set; }

        byte[] ToBytes { get; }

        bool CanBeAppliedToDevice(SweepDevice sweepDevice);
    }
}
