/*
 * Describes the sweep settings shape that old serialized configurations still carry, with
 * frequency bounds, bandwidth, timing and tag values, and is cloneable.
 */
using System;

namespace RalnoVan.Local.WiSpy.Interface
{
    [Obsolete("This Interface is maintained only for supporting old serialized configurations")]
    public interface ISweepSettings : ICloneable
    {
        byte MyDitherSteps { get; set; }

        byte MyDwellTime { get; set; }

        string MyName { get; set; }

        /// <summary>
        /// Read-only here, as is the step size.
        /// </summary>
        uint MyReadingsPerSweep { get; }

        float MyResolutionBandwidthHz { get; set; }

        float MyStartFrequencyHz { get; set; }

        float MyStepSizeHz { get; }

        float MyStopFrequencyHz { get; set; }

        byte MySweepConfigTag { get; set; }
    }
}
