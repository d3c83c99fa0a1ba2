using System;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Manages user settings for connected Wi-Spy spectrum analyzers.
    /// </summary>
    public sealed class ConfigurationUtils
    {
        /// <summary>
        /// **Saves** user settings for Wi-Spy 24x devices from the settings property: DeviceConfiguration.Settings.
        /// </summary>
        public static void SaveConfiguration(SweepSettings24x settings)
        {
            // Save failures are ignored, so a missed save only loses the stored preference.
            try
            {
                DeviceConfiguration.Default.V24X_FilterBandwidth = settings.FilterBandwidthIndex;
                DeviceConfiguration.Default.V24X_StartFreq = settings.StartFrequency;
                DeviceConfiguration.Default.V24X_StepSize = settings.FreqResolution;
                DeviceConfiguration.Default.V24X_StopFreq = settings.StopFrequency;
                DeviceConfiguration.Default.Save();
            }
            catch (Exception)
            {
                // Couldn't save settings - no reason to crash app
            }
        }

        /// <summary>
        /// **Saves** user settings for Wi-Spy DBx devices.
        /// </summary>
        public static void SaveConfigurationDBx(SweepSettings settings)
        {
            try
            {
                // Each model writes its own keys, so saving one model leaves the others unchanged.
                DeviceConfiguration.Default.VDBX_FilterBandwidth = settings.FilterBandwidthIndex;
                DeviceConfiguration.Default.VDBX_StartFreq = settings.StartFrequency;
                DeviceConfiguration.Default.VDBX_StepSize = settings.FreqResolution;
                DeviceConfiguration.Default.VDBX_StopFreq = settings.StopFrequency;
                DeviceConfiguration.Default.Save();
            }
            catch (Exception)
            {
                // Couldn't save settings - no reason to crash app
            }
        }

        /// <summary>
        /// **Saves** user settings for Wi-Spy 900x devices.
        /// </summary>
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
                // Couldn't save settings - no reason to crash app
            }
        }

        /// <summary>
        /// **Saves** user settings for Wi-Spy 24i devices.
        /// </summary>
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
                // Couldn't save settings - no reason to crash app
            }
        }
    }
}
