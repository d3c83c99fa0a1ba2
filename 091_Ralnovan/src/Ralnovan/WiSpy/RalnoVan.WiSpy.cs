/*
 * Builds ISweepSettings objects (start and stop frequency, step, filter bandwidth and read count)
 * for the WiSpy hardware models. The public factories switch on capabilities.Version and hand off
 * to private builders. Most of them throw ApplicationException when the model has no builder,
 * while the preset factory returns null instead. Builders copy values stored in
 * DeviceConfiguration.Default, use fixed constants, or convert a PresetConfig. The Wi-Fi channel
 * factories build a partial object and let a FillIn helper set its start and stop frequencies in
 * place on that same instance.
 */
using System;
using RalnoVan.Core.IO;
using RalnoVan.Utils;
using RalnoVan.WiSpy;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy {
    public static class SweepSettingsFactory {
        #region Create a sweepsettings, possibly filling it with saved settings
        /// <summary>
        /// Only the 24x path builds SweepSettings24x, which takes no capabilities; every other path
        /// passes capabilities to SweepSettings. V1 and 433x get fixed constants, while 24i, 24x,
        /// DBx and 900x get saved values. Any Version outside these six cases leaves settings null
        /// and throws below.
        /// </summary>
        public static ISweepSettings CreateDefaultSettings(IDeviceCapabilities capabilities) {
            ISweepSettings settings = null;

            switch (capabilities.Version) {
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

            if (settings == null) {
                throw new ApplicationException("Hardware does not support configuration");
            }

            return settings;
        }

        /// <summary>
        /// Unlike the other public factories, this one returns null for V1 or an unlisted version
        /// instead of throwing, so callers must check the result. The preset's name is copied only
        /// onto a non-null result.
        /// </summary>
        public static ISweepSettings CreateSettingsFromPresetConfig(IDeviceCapabilities capabilities,
                                                                           PresetConfig config) {
            ISweepSettings settings = null;

            switch (capabilities.Version) {
                case HardwareVersion.WiSpyDBx:
                case HardwareVersion.WiSpy900x:
                case HardwareVersion.WiSpy24i:
                case HardwareVersion.WiSpy433x:
                    settings = CreateV3SettingsFromPresetConfig(capabilities, config);
                    break;
                case HardwareVersion.WiSpy24x:
                    settings = Create24xSettingsFromPresetConfig(capabilities, config);
                    break;
            }

            if (settings != null) {
                settings.Name = config.Name;
            }

            return settings;
        }

        /// <summary>
        /// Only DBx and 24x have channel builders; every other version throws. The 24x path uses
        /// only the 2.4 GHz table, while DBx picks a table from the channel number.
        /// </summary>
        public static ISweepSettings CreateCustomWifiChannelSettings(IDeviceCapabilities capabilities,
                                                                            int channel) {
            ISweepSettings settings = null;

            switch (capabilities.Version) {
                case HardwareVersion.WiSpyDBx:
                    settings = CreateDbxCustomWifiChannelSettings(capabilities, channel);
                    break;
                case HardwareVersion.WiSpy24x:
                    settings = Create24xCustomWifiChannelSettings(channel);
                    break;
                case HardwareVersion.WiSpyV1:
                case HardwareVersion.WiSpy900x:
                case HardwareVersion.WiSpy433x:
                case HardwareVersion.WiSpy24i:
                default:
                    settings = null;
                    break;
            }

            if (settings == null) {
                throw new ApplicationException("Hardware does not support configuration");
            }

            return settings;
        }

        /// <summary>
        /// Only 900x has an 850 band builder; every other version, listed or not, falls to null and
        /// throws.
        /// </summary>
        public static ISweepSettings Create850BandSettings(IDeviceCapabilities capabilities)
        {
            ISweepSettings settings = null; 
            switch (capabilities.Version) {
                case HardwareVersion.WiSpy900x:
                    settings = Create850Settings(capabilities);
                    break;
                case HardwareVersion.WiSpyV1:
                case HardwareVersion.WiSpyDBx:
                case HardwareVersion.WiSpy24x:
                case HardwareVersion.WiSpy24i:
                case HardwareVersion.WiSpy433x:
                default:
                    settings = null;
                    break;
            }

            if (settings == null) {
                throw new ApplicationException("Hardware does not support configuration");
            }

            return settings;
        }

        /// <summary>
        /// Only 900x has a 915 band builder; every other version throws.
        /// </summary>
        public static ISweepSettings Create915BandSettings(IDeviceCapabilities capabilities) {
            ISweepSettings settings = null;
            switch (capabilities.Version) {
                case HardwareVersion.WiSpy900x:
                    settings = Create915Settings(capabilities);
                    break;
                case HardwareVersion.WiSpyV1:
                case HardwareVersion.WiSpyDBx:
                case HardwareVersion.WiSpy24x:
                case HardwareVersion.WiSpy24i:
                case HardwareVersion.WiSpy433x:
                default:
                    settings = null;
                    break;
            }

            if (settings == null) {
                throw new ApplicationException("Hardware does not support configuration");
            }

            return settings;
        }

        /// <summary>
        /// 24x and DBx both cover 2.4–2.495 GHz, but with slightly different steps (373261 Hz
        /// against 372925 Hz). Every other version throws.
        /// </summary>
        public static ISweepSettings Create24FullBandSettings(IDeviceCapabilities capabilities) {
            ISweepSettings settings = null;
            switch (capabilities.Version) {
                case HardwareVersion.WiSpy24x:
                    settings = Create24xFullBandSettings();
                    break;
                case HardwareVersion.WiSpyDBx:
                    settings = Create24DBxFullBandSettings(capabilities);
                    break;
                case HardwareVersion.WiSpyV1:
                case HardwareVersion.WiSpy900x:
                case HardwareVersion.WiSpy24i:
                case HardwareVersion.WiSpy433x:
                default:
                    settings = null;
                    break;
            }

            if (settings == null) {
                throw new ApplicationException("Hardware does not support configuration");
            }

            return settings;
        }

        /// <summary>
        /// Only DBx reaches the 5 GHz band; every other version throws, with a message specific to
        /// 5 GHz.
        /// </summary>
        public static ISweepSettings Create5FullBandSettings(IDeviceCapabilities capabilities) {
            ISweepSettings settings = null;
            switch (capabilities.Version) {
                case HardwareVersion.WiSpyDBx:
                    settings = Create5DBxFullBandSettings(capabilities);
                    break;
                case HardwareVersion.WiSpyV1:
                case HardwareVersion.WiSpy24x:
                case HardwareVersion.WiSpy900x:
                case HardwareVersion.WiSpy24i:
                case HardwareVersion.WiSpy433x:
                default:
                    settings = null;
                    break;
            }

            if (settings == null) {
                throw new ApplicationException("Hardware does not support 5 GHz band");
            }

            return settings;
        }

        /// <summary>
        /// No Version check is made, so any capabilities gets a settings object. The 160 MHz span
        /// at a 319336 Hz step is about 501 steps (501 × 319336 ≈ 159.99 MHz).
        /// </summary>
        public static ISweepSettings CreateUni1BandSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 5.17e9F,
                FreqResolution = 319336F,
                StopFrequency = 5.33e9F,
                FilterBandwidthIndex = 3
            };
        }

        /// <summary>
        /// Uses the same step and filter index as Uni1, over 5.49–5.69 GHz: 200 MHz / 319336 Hz ≈
        /// 626 steps.
        /// </summary>
        public static ISweepSettings CreateUni2BandSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 5.49e9F,
                FreqResolution = 319336F,
                StopFrequency = 5.69e9F,
                FilterBandwidthIndex = 3
            };
        }

        /// <summary>
        /// A finer step of 169922 Hz, with filter index 6, over a 100 MHz span gives about 588
        /// steps (588 × 169922 ≈ 99.91 MHz).
        /// </summary>
        public static ISweepSettings CreateUni3BandSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 5.735e9F,
                FreqResolution = 169922F,
                StopFrequency = 5.835e9F,
                FilterBandwidthIndex = 6
            };
        }
        #endregion

        #region Create a sweepsettings with only device defualt

        /// <summary>
        /// Start, stop, step and filter index come from the V24X_ values in
        /// DeviceConfiguration.Default. Averaging is fixed at 0, and the read count at 6, the same
        /// as DefaultNumberOfReads in Capabilities24x.
        /// </summary>
        private static ISweepSettings Create24xSavedSettings() {
            return new SweepSettings24x {
                StartFrequency = DeviceConfiguration.Default.V24X_StartFreq,
                FreqResolution = DeviceConfiguration.Default.V24X_StepSize,
                StopFrequency = DeviceConfiguration.Default.V24X_StopFreq,
                BandwidthAverage = 0,
                FilterBandwidthIndex = DeviceConfiguration.Default.V24X_FilterBandwidth,
                NumberOfReads = 6
            };
        }

        /// <summary>
        /// Same pattern for DBx, using the VDBX_ values. NumberOfReads is not set here, so it keeps
        /// whatever SweepSettings gives it.
        /// </summary>
        private static ISweepSettings CreateDbxSavedSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities)
            {
                StartFrequency = DeviceConfiguration.Default.VDBX_StartFreq,
                FreqResolution = DeviceConfiguration.Default.VDBX_StepSize,
                StopFrequency = DeviceConfiguration.Default.VDBX_StopFreq,
                FilterBandwidthIndex = DeviceConfiguration.Default.VDBX_FilterBandwidth
            };
        }

        /// <summary>
        /// Same pattern for 900x, using the V900X_ values.
        /// </summary>
        private static ISweepSettings Create900xSavedSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = DeviceConfiguration.Default.V900X_StartFreq,
                FreqResolution = DeviceConfiguration.Default.V900X_StepSize,
                StopFrequency = DeviceConfiguration.Default.V900X_StopFreq,
                FilterBandwidthIndex = DeviceConfiguration.Default.V900X_FilterBandwidth
            };
        }

        /// <summary>
        /// Same pattern for 24i, using the V24I_ values.
        /// </summary>
        private static ISweepSettings Create24iSavedSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = DeviceConfiguration.Default.V24I_StartFreq,
                FreqResolution = DeviceConfiguration.Default.V24I_StepSize,
                StopFrequency = DeviceConfiguration.Default.V24I_StopFreq,
                FilterBandwidthIndex = DeviceConfiguration.Default.V24I_FilterBandwidth
            };
        }

        /// <summary>
        /// Nothing is read from saved configuration: 2.4–2.482 GHz at 1 MHz is 82 steps, with
        /// filter index 0.
        /// </summary>
        private static ISweepSettings CreateV1Settings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 2.4e9F,
                FreqResolution = 1e6F,
                StopFrequency = 2.482e9F,
                FilterBandwidthIndex = 0
            };
        }

        /// <summary>
        /// 300–464 MHz at 328857 Hz: the 164 MHz span is about 498.7 steps.
        /// </summary>
        private static ISweepSettings Create433Settings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 3e8F,
                FreqResolution = 328857F,
                StopFrequency = 4.64e8F,
                FilterBandwidthIndex = 5
            };
        }

        /// <summary>
        /// The 8.202 MHz span is almost exactly 228 steps of 35973 Hz (228 × 35973 = 8,201,844 Hz).
        /// </summary>
        private static ISweepSettings Create850Settings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 8.62e8F,
                FreqResolution = 35973F,
                StopFrequency = 8.70202e8F,
                FilterBandwidthIndex = 15
            };
        }

        /// <summary>
        /// 902–928 MHz at 101807 Hz: the 26 MHz span is about 255 steps. The same step and filter
        /// index 10 are used by the 24x channel settings.
        /// </summary>
        private static ISweepSettings Create915Settings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 9.02e8F,
                FreqResolution = 101807F,
                StopFrequency = 9.28e8F,
                FilterBandwidthIndex = 10
            };
        }

        // aggressive settings (not quite like Spectrum Analyzer because of speed)

        private static ISweepSettings Create24xFullBandSettings() {
            // The 95 MHz span at 373261 Hz is about 254.5 steps. The read count of 6 matches the
            // saved 24x settings.
            return new SweepSettings24x {
                StartFrequency = 2.4e9F,
                FreqResolution = 373261F,
                StopFrequency = 2.495e9F,
                BandwidthAverage = 0,
                FilterBandwidthIndex = 3,
                NumberOfReads = 6
            };
        }

        /// <summary>
        /// The DBx counterpart of the 24x full band: 95 MHz / 372925 Hz ≈ 254.7 steps, with the
        /// read count left to SweepSettings.
        /// </summary>
        private static ISweepSettings Create24DBxFullBandSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 2.4e9F,
                FreqResolution = 372925F,
                StopFrequency = 2.495e9F,
                FilterBandwidthIndex = 3
            };
        }

        /// <summary>
        /// The stop frequency sits 451 steps above the start: 451 × 1.49707 MHz = 675.17857 MHz,
        /// within about 0.5 kHz of the 675.179 MHz span.
        /// </summary>
        private static ISweepSettings Create5DBxFullBandSettings(IDeviceCapabilities capabilities) {
            return new SweepSettings(capabilities) {
                StartFrequency = 5.16e9F,
                FreqResolution = 1.49707e6F,
                StopFrequency = 5.835179e9F,
                FilterBandwidthIndex = 2
            };
        }

        #endregion

        #region Create a sweepsettings from a specific Wi-Fi channel

        /// <summary>
        /// Start and stop are left to FillIn24GhzChannelFrequencies. Its 22.1 MHz window at 101807
        /// Hz is about 217 steps. A channel outside 1–14 leaves both as SweepSettings24x sets them.
        /// </summary>
        private static ISweepSettings Create24xCustomWifiChannelSettings(int channel) {
            SweepSettings24x settings = new SweepSettings24x {
                FreqResolution = 101807F,
                FilterBandwidthIndex = 10,
                NumberOfReads = 3
            };

            // The helper modifies and returns the very instance it is given, so the cast back to
            // SweepSettings24x succeeds.
            settings = (SweepSettings24x)FillIn24GhzChannelFrequencies(settings, channel);
            return settings;
        }

        private static ISweepSettings CreateDbxCustomWifiChannelSettings(IDeviceCapabilities capabilities,
                                                                                int channel) {
            SweepSettings settings = new SweepSettings(capabilities) {
                FreqResolution = 86300F,
                FilterBandwidthIndex = 9,
                NumberOfReads = 4
            };

            // Any channel up to 14 goes to the 2.4 GHz table, including 0 or negative values,
            // which match no case there. Everything else goes to the 5 GHz table. At 86300 Hz, the
            // 22.1 MHz window is about 256 steps and the 20.1 MHz window about 233.
            if (channel <= 14) {
                settings = (SweepSettings)FillIn24GhzChannelFrequencies(settings, channel);
            } else {
                settings = (SweepSettings)FillIn5GhzChannelFrequencies(settings, channel);
            }

            return settings;
        }

        #endregion

        #region Create a sweepsettings from a preset configuration

        /// <summary>
        /// Converts preset units to Hz: MHz × 1e6 and kHz × 1e3, so 2400 MHz becomes 2.4e9 and 500
        /// kHz becomes 5e5. The filter is set through FilterBandwidth in kHz, not through an index.
        /// In the default unchecked context the byte cast keeps only the low 8 bits, so a NumReads
        /// of 300 becomes 44.
        /// </summary>
        private static ISweepSettings CreateV3SettingsFromPresetConfig(IDeviceCapabilities capabilities,
                                                                              PresetConfig config) {
            return new SweepSettings(capabilities) {
                StartFrequency = config.StartFrequencyMhz*1e6F,
                FreqResolution = config.ChannelSpaceKhz*1e3F,
                StopFrequency = config.StopFrequencyMhz*1e6F,
                FilterBandwidth = config.FilterBandwidthKhz,
                NumberOfReads = (byte)config.NumReads
            };
        }

        private static ISweepSettings Create24xSettingsFromPresetConfig(IDeviceCapabilities capabilities,
                                                                               PresetConfig config) {
            // The same unit conversion and byte cast, but into SweepSettings24x.
            return new SweepSettings24x {
                StartFrequency = config.StartFrequencyMhz*1e6F,
                FreqResolution = config.ChannelSpaceKhz*1e3F,
                StopFrequency = config.StopFrequencyMhz*1e6F,
                FilterBandwidth = config.FilterBandwidthKhz,
                NumberOfReads = (byte)config.NumReads
            };
        }

        #endregion

        #region Generic

        /// <summary>
        /// Each window is 22.1 MHz wide. For channels 1–13 the start is 2.401 GHz + (channel − 1) ×
        /// 5 MHz, so channel 6 runs from 2.426 to 2.4481 GHz. Any other channel leaves the object
        /// unchanged. The object passed in is modified and returned, not copied.
        /// </summary>
        private static ISweepSettings FillIn24GhzChannelFrequencies(ISweepSettings settings, int channel) {
            switch (channel) {
                case 1:
                    settings.StartFrequency = 2.401e9F;
                    settings.StopFrequency = 2.4231e9F;
                    break;
                case 2:
                    settings.StartFrequency = 2.406e9F;
                    settings.StopFrequency = 2.4281e9F;
                    break;
                case 3:
                    settings.StartFrequency = 2.411e9F;
                    settings.StopFrequency = 2.4331e9F;
                    break;
                case 4:
                    settings.StartFrequency = 2.416e9F;
                    settings.StopFrequency = 2.4381e9F;
                    break;
                case 5:
                    settings.StartFrequency = 2.421e9F;
                    settings.StopFrequency = 2.4431e9F;
                    break;
                case 6:
                    settings.StartFrequency = 2.426e9F;
                    settings.StopFrequency = 2.4481e9F;
                    break;
                case 7:
                    settings.StartFrequency = 2.431e9F;
                    settings.StopFrequency = 2.4531e9F;
                    break;
                case 8:
                    settings.StartFrequency = 2.436e9F;
                    settings.StopFrequency = 2.4581e9F;
                    break;
                case 9:
                    settings.StartFrequency = 2.441e9F;
                    settings.StopFrequency = 2.4631e9F;
                    break;
                case 10:
                    settings.StartFrequency = 2.446e9F;
                    settings.StopFrequency = 2.4681e9F;
                    break;
                case 11:
                    settings.StartFrequency = 2.451e9F;
                    settings.StopFrequency = 2.4731e9F;
                    break;
                case 12:
                    settings.StartFrequency = 2.456e9F;
                    settings.StopFrequency = 2.4781e9F;
                    break;
                case 13:
                    settings.StartFrequency = 2.461e9F;
                    settings.StopFrequency = 2.4831e9F;
                    break;
                case 14:
                    // Channel 14 breaks the 5 MHz pattern: its start is 12 MHz above channel 13's.
                    settings.StartFrequency = 2.473e9F;
                    settings.StopFrequency = 2.4951e9F;
                    break;
            }

            return settings;
        }

        /// <summary>
        /// Each window is 20.1 MHz wide and starts at 5 GHz + channel × 5 MHz − 10 MHz; for
        /// example, channel 100 gives 5.000 + 0.500 − 0.010 = 5.490 GHz. Only the listed channels
        /// match (36–64, 100–136 and 149–161, in steps of 4). Others, such as 140 or 165, leave the
        /// object unchanged.
        /// </summary>
        private static ISweepSettings FillIn5GhzChannelFrequencies(ISweepSettings settings, int channel) {
            switch (channel) {
                case 36:
                    settings.StartFrequency = 5.170e9F;
                    settings.StopFrequency = 5.1901e9F;
                    break;
                case 40:
                    settings.StartFrequency = 5.190e9F;
                    settings.StopFrequency = 5.2101e9F;
                    break;
                case 44:
                    settings.StartFrequency = 5.210e9F;
                    settings.StopFrequency = 5.2301e9F;
                    break;
                case 48:
                    settings.StartFrequency = 5.230e9F;
                    settings.StopFrequency = 5.2501e9F;
                    break;
                case 52:
                    settings.StartFrequency = 5.250e9F;
                    settings.StopFrequency = 5.2701e9F;
                    break;
                case 56:
                    settings.StartFrequency = 5.270e9F;
                    settings.StopFrequency = 5.2901e9F;
                    break;
                case 60:
                    settings.StartFrequency = 5.290e9F;
                    settings.StopFrequency = 5.3101e9F;
                    break;
                case 64:
                    settings.StartFrequency = 5.310e9F;
                    settings.StopFrequency = 5.3301e9F;
                    break;
                case 100:
                    settings.StartFrequency = 5.490e9F;
                    settings.StopFrequency = 5.5101e9F;
                    break;
                case 104:
                    settings.StartFrequency = 5.510e9F;
                    settings.StopFrequency = 5.5301e9F;
                    break;
                case 108:
                    settings.StartFrequency = 5.530e9F;
                    settings.StopFrequency = 5.5501e9F;
                    break;
                case 112:
                    settings.StartFrequency = 5.550e9F;
                    settings.StopFrequency = 5.5701e9F;
                    break;
                case 116:
                    settings.StartFrequency = 5.570e9F;
                    settings.StopFrequency = 5.5901e9F;
                    break;
                case 120:
                    settings.StartFrequency = 5.590e9F;
                    settings.StopFrequency = 5.6101e9F;
                    break;
                case 124:
                    settings.StartFrequency = 5.610e9F;
                    settings.StopFrequency = 5.6301e9F;
                    break;
                case 128:
                    settings.StartFrequency = 5.630e9F;
                    settings.StopFrequency = 5.6501e9F;
                    break;
                case 132:
                    settings.StartFrequency = 5.650e9F;
                    settings.StopFrequency = 5.6701e9F;
                    break;
                case 136:
                    settings.StartFrequency = 5.670e9F;
                    settings.StopFrequency = 5.6901e9F;
                    break;
                case 149:
                    settings.StartFrequency = 5.735e9F;
                    settings.StopFrequency = 5.7551e9F;
                    break;
                case 153:
                    settings.StartFrequency = 5.755e9F;
                    settings.StopFrequency = 5.7751e9F;
                    break;
                case 157:
                    settings.StartFrequency = 5.775e9F;
                    settings.StopFrequency = 5.7951e9F;
                    break;
                case 161:
                    settings.StartFrequency = 5.795e9F;
                    settings.StopFrequency = 5.8151e9F;
                    break;
            }

            return settings;
        }
        #endregion
    }
}
