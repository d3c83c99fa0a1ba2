/*
 * Writes the start frequency, stop frequency, step size and filter bandwidth index of a sweep into
 * one model's slots in DeviceConfiguration.Default and saves the store. There is one method per
 * model: 24x, DBx, 900x and 24i. SweepSettingsFactory reads the same slots back when it builds
 * that model's saved settings, so a value saved here becomes the model's default the next time
 * those settings are built. Each method catches every exception, so a failed save never reaches
 * the caller.
 */
using System.Diagnostics;
using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Persists and restores configuration data (frequency settings)
    /// </summary>
    public sealed class ConfigurationUtils
    {
        /// <summary>
        /// Takes SweepSettings24x rather than SweepSettings, and it is the only variant that writes
        /// the exception message and stack trace to the debug output on failure.
        /// </summary>
        public static void SaveConfiguration(SweepSettings24x settings)
        {
            try
            {
                DeviceConfiguration.Default.V24X_FilterBandwidth = settings.FilterBandwidthIndex;
                DeviceConfiguration.Default.V24X_StartFreq = settings.StartFrequency;
                DeviceConfiguration.Default.V24X_StepSize = settings.FreqResolution;
                DeviceConfiguration.Default.V24X_StopFreq = settings.StopFrequency;
                // Save runs only after all four fields are assigned, so they are persisted
                // together; an exception from any assignment skips the save entirely.
                DeviceConfiguration.Default.Save();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.StackTrace);
            }
        }

        public static void SaveConfigurationDBx(SweepSettings settings)
        {
            try
            {
                DeviceConfiguration.Default.VDBX_FilterBandwidth = settings.FilterBandwidthIndex;
                DeviceConfiguration.Default.VDBX_StartFreq = settings.StartFrequency;
                DeviceConfiguration.Default.VDBX_StepSize = settings.FreqResolution;
                DeviceConfiguration.Default.VDBX_StopFreq = settings.StopFrequency;
                DeviceConfiguration.Default.Save();
            }
            catch (Exception)
            {
            }
        }

        public static void SaveConfiguration900x(SweepSettings settings)
        {
            try
            {
                DeviceConfiguration.Default.V900X_FilterBandwidth = settings.FilterBandwidthIndex;
                DeviceConfiguration.Default.V900X_StartFreq = settings.StartFrequency;
                DeviceConfiguration.Default.V900X_StepSize = settings.FreqResolution;
                DeviceConfiguration.Default.V900X_StopFreq = settings.StopFrequency;
                DeviceConfiguration.Default.Save();
            }
            catch (Exception)
            {
            }
        }

        public static void SaveConfiguration24i(SweepSettings settings)
        {
            try
            {
                DeviceConfiguration.Default.V24I_FilterBandwidth = settings.FilterBandwidthIndex;
                DeviceConfiguration.Default.V24I_StartFreq = settings.StartFrequency;
                DeviceConfiguration.Default.V24I_StepSize = settings.FreqResolution;
                DeviceConfiguration.Default.V24I_StopFreq = settings.StopFrequency;
                DeviceConfiguration.Default.Save();
            }
            catch (Exception)
            {
            }
        }
    }
}
