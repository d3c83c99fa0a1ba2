using System;

namespace RalnoVan.Local.SweepDevice.Interface
{
    /// <summary>
    /// Interface of the Sweep Settings
    /// </summary>
    [Obsolete("This Interface is maintained only for supporting old serialized configurations")]
    public interface ISweepSettings : ICloneable
    {
        /// <summary>
        /// Gets or sets the dither steps.
        /// </summary>
        /// <value>The dither steps.</value>
        Byte MyDitherSteps
        {
            // Kept only so old serialized configurations can still be read; members must keep
            // their names and types.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the dwell time.
        /// </summary>
        /// <value>The dwell time.</value>
        Byte MyDwellTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the sweep setting.
        /// </summary>
        /// <value>The name.</value>
        String MyName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the readings per sweep.
        /// </summary>
        /// <value>The readings per sweep.</value>
        UInt32 MyReadingsPerSweep
        {
            // Read-only, so deserialization cannot set it directly.
            get;
        }

        /// <summary>
        /// Gets or sets the resolution bandwidth.
        /// </summary>
        /// <value>The resolution bandwidth.</value>
        Single MyResolutionBandwidthHz
        {
            // Frequency values are single-precision floats in hertz.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the start frequency.
        /// </summary>
        /// <value>The start frequency.</value>
        Single MyStartFrequencyHz
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the step size.
        /// </summary>
        /// <value>The step size.</value>
        Single MyStepSizeHz
        {
            // Read-only like the readings count.
            get;
        }

        /// <summary>
        /// Gets or sets the stop frequency.
        /// </summary>
        /// <value>The stop frequency.</value>
        Single MyStopFrequencyHz
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sweep config tag.
        /// </summary>
        /// <value>The sweep config tag.</value>
        Byte MySweepConfigTag
        {
            // A single byte, so the tag is limited to 0 to 255.
            get;
            set;
        }
    }
}
