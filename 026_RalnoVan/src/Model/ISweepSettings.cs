using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// Clone lets callers edit a copy of the settings before applying them to a device.
    /// </summary>
    public interface ISweepSettings : ICloneable
    {
        /// <summary>
        /// This property accepts a desired start frequency. Note that the setting may actually be
        /// rounded to the passband size.
        /// </summary>
        float MyStartFrequencyHz { get; set; }

        /// <summary>
        /// This property accepts a desired stop frequency. Note that the setting may actually be
        /// rounded to the passband size.
        /// </summary>
        float MyStopFrequencyHz { get; set; }

        /// <summary>
        /// The readings per sweep is computed from the start, stop, and the number of steps.
        /// </summary>
        uint MyReadingsPerSweep { get; }
        
        /// <summary>
        /// The step size is computed from the start and stop only.
        /// </summary>
        float MyStepSizeHz { get; }

        /// <summary>
        /// User defined string to describe this sweep setting
        /// </summary>
        string MyName { get; set; }

        /// <summary>
        /// This method tests whether the settings are compatable with the current device/band.
        /// </summary>
        /// <returns></returns>
        bool CanBeAppliedToDevice();
    }
}
