/*
 * Builds ISweepSettings objects per hardware version. The public methods switch on
 * capabilities.Version, delegate to a private builder and throw ApplicationException when the
 * version has no builder. Two exceptions: CreateSettingsFromPresetConfig returns null instead, and
 * the three CreateUni methods accept any capabilities. For 24i, 24x, DBx and 900x the defaults
 * come from the DeviceConfiguration slots that ConfigurationUtils saves, while V1 and 433x get
 * fixed ranges. The WiFi channel builders take start and stop frequencies from two channel tables;
 * the 24x builders use SweepSettings24x, built without capabilities.
 */
using System;

namespace Ralnovan.WiSpy
{
    public static class SweepSettingsFactory
    {
        /// <summary>
        /// Restores the last saved settings: versions with saved slots read them, V1 and 433x
        /// return fixed ranges, and any other version throws.
        /// </summary>
        public static ISweepSettings CreateDefaultSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpyV1:
                    settings = CreateV1Settings(capabilities);
                    break;
                case HardwareVersion.WiSpy24i:
                    settings = Create24iSavedSettings(capabilities);
                    break;
                case HardwareVersion.WiSpy24x:
                    settings = Create24xSavedSettings();
                    break;
                case HardwareVersion.WiSpyDBx:
                    settings = CreateDbxSavedSettings(capabilities);
                    break;
                case HardwareVersion.WiSpy900x:
                    settings = Create900xSavedSettings(capabilities);
                    break;
                case HardwareVersion.WiSpy433x:
                    settings = Create433Settings(capabilities);
                    break;
                default:
                    settings = null;
                    break;
            }

            // Versions outside the cases above reach default with a null result, which is turned
            // into an exception here, so this method never returns null.
            if (null == settings)
            {
                throw new ApplicationException("Hardware does not support configuration");
            }
            return settings;
        }

        /// <summary>
        /// Converts a preset's MHz and kHz fields to Hz. Unlike most public methods here, an
        /// unsupported version falls through to default and the caller receives null rather than an
        /// exception.
        /// </summary>
        public static ISweepSettings CreateSettingsFromPresetConfig(IDeviceCapabilities capabilities, PresetConfig config)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpyDBx:
                case HardwareVersion.WiSpy900x:
                case HardwareVersion.WiSpy24i:
                case HardwareVersion.WiSpy433x:
                    settings = CreateV3SettingsFromPresetConfig(capabilities, config);
                    break;

                case HardwareVersion.WiSpy24x:
                    settings = Create24xSettingsFromPresetConfig(capabilities, config);
                    break;

                default:
                    break;
            }

            return settings;
        }

        /// <summary>
        /// DBx accepts both 2.4 GHz channels (up to 14) and the 5 GHz channel numbers; 24x uses
        /// only the 2.4 GHz table.
        /// </summary>
        public static ISweepSettings CreateCustomWifiChannelSettings(IDeviceCapabilities capabilities, int channel)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpyDBx:
                    settings = CreateDbxCustomWifiChannelSettings(capabilities, channel);
                    break;
                case HardwareVersion.WiSpy24x:
                    settings = Create24xCustomWifiChannelSettings(channel);
                    break;
                default:
                    settings = null;
                    break;
            }

            if (null == settings)
            {
                throw new ApplicationException("Hardware does not support configuration");
            }
            return settings;
        }

        /// <summary>
        /// Only the 900x has the 850 band builder; every other version throws.
        /// </summary>
        public static ISweepSettings Create850BandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpy900x:
                    settings = Create850Settings(capabilities);
                    break;
               default:
                    settings = null;
                    break;
            }

            if (null == settings)
            {
                throw new ApplicationException("Hardware does not support configuration");
            }
            return settings;
        }

        /// <summary>
        /// Only the 900x has the 915 band builder; every other version throws.
        /// </summary>
        public static ISweepSettings Create915BandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpy900x:
                    settings = Create915Settings(capabilities);
                    break;
                default:
                    settings = null;
                    break;
            }

            if (null == settings)
            {
                throw new ApplicationException("Hardware does not support configuration");
            }
            return settings;
        }

        /// <summary>
        /// Both models cover 2.4 to 2.495 GHz with filter index 3, but they use different settings
        /// classes and slightly different steps (373261 vs 372925 Hz).
        /// </summary>
        public static ISweepSettings Create24FullBandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpy24x:
                    settings = Create24xFullBandSettings();
                    break;
                case HardwareVersion.WiSpyDBx:
                    settings = Create24DBxFullBandSettings(capabilities);
                    break;
                default:
                    settings = null;
                    break;
            }

            if (null == settings)
            {
                throw new ApplicationException("Hardware does not support configuration");
            }
            return settings;
        }

        /// <summary>
        /// Only DBx covers the 5 GHz band, so the exception text names the band rather than
        /// configuration in general.
        /// </summary>
        public static ISweepSettings Create5FullBandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = null;

            switch (capabilities.Version)
            {
                case HardwareVersion.WiSpyDBx:
                    settings = Create5DBxFullBandSettings(capabilities);
                    break;
                default:
                    settings = null;
                    break;
            }

            if (null == settings)
            {
                throw new ApplicationException("Hardware does not support 5 GHz band");
            }
            return settings;
        }

        /// <summary>
        /// Performs no version check: a SweepSettings is built for whatever capabilities are
        /// passed, covering 5.17 to 5.33 GHz.
        /// </summary>
        public static ISweepSettings CreateUni1BandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 5.17e9f;
            settings.FreqResolution = 319336;
            settings.StopFrequency = 5.33e9f;
            // Uni1 and Uni2 share this step and filter index 3, while Uni3 uses a finer step and
            // index 6 for its 100 MHz span.
            settings.FilterBandwidthIndex = 3;

            return settings;
        }

        public static ISweepSettings CreateUni2BandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 5.49e9f;
            settings.FreqResolution = 319336;
            settings.StopFrequency = 5.69e9f;
            settings.FilterBandwidthIndex = 3;

            return settings;
        }

        public static ISweepSettings CreateUni3BandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 5.735e9f;
            settings.FreqResolution = 169922;
            settings.StopFrequency = 5.835e9f;
            settings.FilterBandwidthIndex = 6;

            return settings;
        }

        /// <summary>
        /// Takes no capabilities because SweepSettings24x is constructed without them.
        /// BandwidthAverage 0 and six reads are fixed; only the four fields written by
        /// ConfigurationUtils.SaveConfiguration come from DeviceConfiguration.
        /// </summary>
        private static ISweepSettings Create24xSavedSettings()
        {
            SweepSettings24x settings = new SweepSettings24x();
            settings.StartFrequency = DeviceConfiguration.Default.V24X_StartFreq;
            settings.FreqResolution = DeviceConfiguration.Default.V24X_StepSize;
            settings.StopFrequency = DeviceConfiguration.Default.V24X_StopFreq;
            settings.BandwidthAverage = 0;
            settings.FilterBandwidthIndex = DeviceConfiguration.Default.V24X_FilterBandwidth;
            settings.NumberOfReads = 6;

            return settings;
        }

        /// <summary>
        /// Reads the slots written by ConfigurationUtils.SaveConfigurationDBx; NumberOfReads keeps
        /// whatever value SweepSettings starts with.
        /// </summary>
        private static ISweepSettings CreateDbxSavedSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = DeviceConfiguration.Default.VDBX_StartFreq;
            settings.FreqResolution = DeviceConfiguration.Default.VDBX_StepSize;
            settings.StopFrequency = DeviceConfiguration.Default.VDBX_StopFreq;
            settings.FilterBandwidthIndex = DeviceConfiguration.Default.VDBX_FilterBandwidth;
            return settings;
        }

        /// <summary>
        /// Reads the slots written by ConfigurationUtils.SaveConfiguration900x.
        /// </summary>
        private static ISweepSettings Create900xSavedSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = DeviceConfiguration.Default.V900X_StartFreq;
            settings.FreqResolution = DeviceConfiguration.Default.V900X_StepSize;
            settings.StopFrequency = DeviceConfiguration.Default.V900X_StopFreq;
            settings.FilterBandwidthIndex = DeviceConfiguration.Default.V900X_FilterBandwidth;
            return settings;
        }

        /// <summary>
        /// Reads the slots written by ConfigurationUtils.SaveConfiguration24i.
        /// </summary>
        private static ISweepSettings Create24iSavedSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = DeviceConfiguration.Default.V24I_StartFreq;
            settings.FreqResolution = DeviceConfiguration.Default.V24I_StepSize;
            settings.StopFrequency = DeviceConfiguration.Default.V24I_StopFreq;
            settings.FilterBandwidthIndex = DeviceConfiguration.Default.V24I_FilterBandwidth;
            return settings;
        }

        /// <summary>
        /// Nothing is persisted for V1, so its default is always the fixed 2.4 to 2.482 GHz range
        /// with a 1 MHz step.
        /// </summary>
        private static ISweepSettings CreateV1Settings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 2.4e9f;
            settings.FreqResolution = 1e6f;
            settings.StopFrequency = 2.482e9f;
            settings.FilterBandwidthIndex = 0;
            return settings;
        }

        /// <summary>
        /// 433x has no saved slots, so its default is always the fixed 300 to 464 MHz range.
        /// </summary>
        private static ISweepSettings Create433Settings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 3e8f;
            settings.FreqResolution = 328857f;
            settings.StopFrequency = 464E6f;
            settings.FilterBandwidthIndex = 5 ;
            return settings;
        }
        
        private static ISweepSettings Create850Settings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 862E6f;
            settings.FreqResolution = 35973f;
            settings.StopFrequency = 870.202E6f;
            settings.FilterBandwidthIndex = 15;
            return settings;
        }

        private static ISweepSettings Create915Settings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 902E6f;
            settings.FreqResolution = 101807f;
            settings.StopFrequency = 928E6f;
            settings.FilterBandwidthIndex = 10;
            return settings;
        }

        private static ISweepSettings Create24xFullBandSettings()
        {
            SweepSettings24x settings = new SweepSettings24x();
            settings.StartFrequency = 2.4e9f;
            settings.FreqResolution = 373261f;
            settings.StopFrequency = 2.495e9f;
            settings.BandwidthAverage = 0;
            settings.FilterBandwidthIndex = 3;
            settings.NumberOfReads = 6;
            return settings;
        }

        private static ISweepSettings Create24DBxFullBandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 2.4e9f;
            settings.FreqResolution = 372925f;
            settings.StopFrequency = 2.495e9f;
            settings.FilterBandwidthIndex = 3;
            return settings;
        }

        private static ISweepSettings Create5DBxFullBandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = 5.16e9f;
            settings.FreqResolution = 1497070f;
            settings.StopFrequency = 5.835179e9f;
            settings.FilterBandwidthIndex = 2;
            return settings;
        }

        /// <summary>
        /// The step, filter index and read count are set first; FillIn24GhzChannelFrequencies then
        /// sets only the start and stop frequencies. Because it returns the same object, the cast
        /// back to SweepSettings24x succeeds. A channel outside 1–14 leaves start and stop as the
        /// constructor set them.
        /// </summary>
        private static ISweepSettings Create24xCustomWifiChannelSettings(int channel)
        {
            SweepSettings24x settings = new SweepSettings24x();
            settings.FreqResolution = 101807f;
            settings.FilterBandwidthIndex = 10;
            settings.NumberOfReads = 3;

            settings = (SweepSettings24x)FillIn24GhzChannelFrequencies(settings, channel);

            return settings;
        }

        private static ISweepSettings CreateDbxCustomWifiChannelSettings(IDeviceCapabilities capabilities, int channel)
        {
            SweepSettings settings = new SweepSettings(capabilities);
            settings.FreqResolution = 86300f;
            settings.FilterBandwidthIndex = 9;
            settings.NumberOfReads = 4;

            // channel <= 14 also admits 0 and negative numbers, which match no 2.4 GHz case and
            // leave the frequencies unchanged; numbers above 14 that are not in the 5 GHz table
            // are left unchanged as well.
            if (channel <= 14)
            {
                settings = (SweepSettings)FillIn24GhzChannelFrequencies(settings, channel);
            }
            else 
            {
                settings = (SweepSettings)FillIn5GhzChannelFrequencies(settings, channel);
            }

            return settings;
        }

        /// <summary>
        /// Example: StartFrequencyMhz 2400 gives 2.4e9 Hz, and ChannelSpaceKhz 500 gives a 500000
        /// Hz step. FilterBandwidth is assigned from the kHz value, not through
        /// FilterBandwidthIndex as the other builders do.
        /// </summary>
        private static ISweepSettings CreateV3SettingsFromPresetConfig(IDeviceCapabilities capabilities, PresetConfig config)
        {
            ISweepSettings settings = new SweepSettings(capabilities);
            settings.StartFrequency = config.StartFrequencyMhz * 1E6f;
            settings.FreqResolution = config.ChannelSpaceKhz * 1000;
            settings.StopFrequency = config.StopFrequencyMhz * 1E6f;
            settings.FilterBandwidth = (uint)config.FilterBandwidthKhz;
            settings.NumberOfReads = (byte) config.NumReads;

            return settings;
        }

        /// <summary>
        /// Uses the same unit conversion as the builder above, but fills a SweepSettings24x.
        /// </summary>
        private static ISweepSettings Create24xSettingsFromPresetConfig(IDeviceCapabilities capabilities, PresetConfig config)
        {
            SweepSettings24x settings = new SweepSettings24x();
            settings.StartFrequency = config.StartFrequencyMhz * 1E6f;
            settings.FreqResolution = config.ChannelSpaceKhz * 1000;
            settings.StopFrequency = config.StopFrequencyMhz * 1E6f;
            settings.FilterBandwidth = (uint)config.FilterBandwidthKhz;
            settings.NumberOfReads = (byte) config.NumReads;
            return settings;
        }


        /// <summary>
        /// For channel n from 1 to 13 the start is 2401 + 5 × (n − 1) MHz; for example, channel 6
        /// starts at 2426 MHz. Every window spans 22.1 MHz. A channel number not listed falls
        /// through the switch, and the settings are returned unchanged.
        /// </summary>
        private static ISweepSettings FillIn24GhzChannelFrequencies(ISweepSettings settings, int channel)
        {
            switch(channel)
            {
                case 1:
                    settings.StartFrequency = 2401E6f;
                    settings.StopFrequency = 2423.1E6f;
                    break;
                case 2:
                    settings.StartFrequency = 2406E6f;
                    settings.StopFrequency = 2428.1E6f;
                    break;
                case 3:
                    settings.StartFrequency = 2411E6f;
                    settings.StopFrequency = 2433.1E6f;
                    break;
                case 4:
                    settings.StartFrequency = 2416E6f;
                    settings.StopFrequency = 2438.1E6f;
                    break;
                case 5:
                    settings.StartFrequency = 2421E6f;
                    settings.StopFrequency = 2443.1E6f;
                    break;
                case 6:
                    settings.StartFrequency = 2426E6f;
                    settings.StopFrequency = 2448.1E6f;
                    break;
                case 7:
                    settings.StartFrequency = 2431E6f;
                    settings.StopFrequency = 2453.1E6f;
                    break;
                case 8:
                    settings.StartFrequency = 2436E6f;
                    settings.StopFrequency = 2458.1E6f;
                    break;
                case 9:
                    settings.StartFrequency = 2441E6f;
                    settings.StopFrequency = 2463.1E6f;
                    break;
                case 10:
                    settings.StartFrequency = 2446E6f;
                    settings.StopFrequency = 2468.1E6f;
                    break;
                case 11:
                    settings.StartFrequency = 2451E6f;
                    settings.StopFrequency = 2473.1E6f;
                    break;
                case 12:
                    settings.StartFrequency = 2456E6f;
                    settings.StopFrequency = 2478.1E6f;
                    break;
                case 13:
                    settings.StartFrequency = 2461E6f;
                    settings.StopFrequency = 2483.1E6f;
                    break;
                // Channel 14 starts 12 MHz after channel 13 instead of 5.
                case 14:
                    settings.StartFrequency = 2473E6f;
                    settings.StopFrequency = 2495.1E6f;
                    break;
            }

            return settings;
        }

        /// <summary>
        /// Each listed channel n starts at 5000 + 5 × n − 10 MHz and spans 20.1 MHz; for example,
        /// channel 36 gives 5170 to 5190.1 MHz. Any channel number not in the cases leaves start
        /// and stop untouched.
        /// </summary>
        private static ISweepSettings FillIn5GhzChannelFrequencies(ISweepSettings settings, int channel)
        {
            switch (channel)
            {
                case 36:
                    settings.StartFrequency = 5170E6f;
                    settings.StopFrequency = 5190.1E6f;
                    break;
                case 40:
                    settings.StartFrequency = 5190E6f;
                    settings.StopFrequency = 5210.1E6f;
                    break;
                case 44:
                    settings.StartFrequency = 5210E6f;
                    settings.StopFrequency = 5230.1E6f;
                    break;
                case 48:
                    settings.StartFrequency = 5230E6f;
                    settings.StopFrequency = 5250.1E6f;
                    break;
                case 52:
                    settings.StartFrequency = 5250E6f;
                    settings.StopFrequency = 5270.1E6f;
                    break;
                case 56:
                    settings.StartFrequency = 5270E6f;
                    settings.StopFrequency = 5290.1E6f;
                    break;
                case 60:
                    settings.StartFrequency = 5290E6f;
                    settings.StopFrequency = 5310.1E6f;
                    break;
                case 64:
                    settings.StartFrequency = 5310E6f;
                    settings.StopFrequency = 5330.1E6f;
                    break;
                // The numbering jumps from 64 to 100, but the same formula holds: 5000 + 500 − 10
                // = 5490 MHz.
                case 100:
                    settings.StartFrequency = 5490E6f;
                    settings.StopFrequency = 5510.1E6f;
                    break;
                case 104:
                    settings.StartFrequency = 5510E6f;
                    settings.StopFrequency = 5530.1E6f;
                    break;
                case 108:
                    settings.StartFrequency = 5530E6f;
                    settings.StopFrequency = 5550.1E6f;
                    break;
                case 112:
                    settings.StartFrequency = 5550E6f;
                    settings.StopFrequency = 5570.1E6f;
                    break;
                case 116:
                    settings.StartFrequency = 5570E6f;
                    settings.StopFrequency = 5590.1E6f;
                    break;
                case 120:
                    settings.StartFrequency = 5590E6f;
                    settings.StopFrequency = 5610.1E6f;
                    break;
                case 124:
                    settings.StartFrequency = 5610E6f;
                    settings.StopFrequency = 5630.1E6f;
                    break;
                case 128:
                    settings.StartFrequency = 5630E6f;
                    settings.StopFrequency = 5650.1E6f;
                    break;
                case 132:
                    settings.StartFrequency = 5650E6f;
                    settings.StopFrequency = 5670.1E6f;
                    break;
                case 136:
                    settings.StartFrequency = 5670E6f;
                    settings.StopFrequency = 5690.1E6f;
                    break;
                // This follows the same formula: 5000 + 745 − 10 = 5735 MHz.
                case 149:
                    settings.StartFrequency = 5735E6f;
                    settings.StopFrequency = 5755.1E6f;
                    break;
                case 153:
                    settings.StartFrequency = 5755E6f;
                    settings.StopFrequency = 5775.1E6f;
                    break;
                case 157:
                    settings.StartFrequency = 5775E6f;
                    settings.StopFrequency = 5795.1E6f;
                    break;
                case 161:
                    settings.StartFrequency = 5795E6f;
                    settings.StopFrequency = 5815.1E6f;
                    break;
            }

            return settings;
        }
    }
}
