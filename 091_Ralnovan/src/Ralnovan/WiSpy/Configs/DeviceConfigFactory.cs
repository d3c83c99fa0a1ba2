/*
 * Static factory that turns a device identifier, a frequency range or a stored preset into an
 * IDeviceConfig. The range-based methods compute a per-point bandwidth, wrap it in a PresetConfig
 * and pass it to CreateConfigFromPresetConfig. That method fills in dwell time and clears dither
 * through Validate, picks a V-type from hardware version and config tag, and builds the matching
 * config class. GetAllPresetConfigsForDevice drops presets that yield no config or cannot be
 * applied to the device, and GenerateDefaultConfig picks one entry from that list.
 */
using RalnoVan.WiSpy.Constants;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Exceptions;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.WiSpy.Configs
{
    public static class DeviceConfigFactory
    {
        public static IDeviceConfig CreateConfigForDeviceFinderRange(DeviceIdentifier deviceId, float startMhz, float stopMhz)
        {
            // Bandwidth in kHz per point is span MHz / points * 1000, for example a 100 MHz span
            // over 400 points gives 250 kHz; the total bandwidth passed on is that value times the
            // same point count.
            float bandwidthKhz = GetBandwidthForRange(stopMhz - startMhz, SpectralBasicConfig.MAX_SAMPLES_NEW);

            var pc = new PresetConfig(deviceId, string.Format("{0} - {1}", startMhz, stopMhz), startMhz, stopMhz, bandwidthKhz, bandwidthKhz * SpectralBasicConfig.MAX_SAMPLES_NEW, U.DEFAULT_DWELL_TIME_10X_US, U.DEFAULT_TAG, U.DEFAULT_VTYPE, U.DEFAULT_VTEMP_ADJ);
            return CreateConfigFromPresetConfig(pc);
        }

        public static IDeviceConfig CreateConfigForFrequencyRange(DeviceIdentifier deviceId, float lowerFreqMhz, float upperFreqMhz)
        {
            var pointsPer = (float)SpectralBasicConfig.MAX_SAMPLES_NEW;
            // This value stands for hardware versions not named in the switch; the two-object
            // branch recomputes it.
            var bandwidthKhz = (upperFreqMhz - lowerFreqMhz) / pointsPer * 1000;
            switch (deviceId.ItsHardwareVersion)
            {
                case HardwareVersion.WISPY_22:
                case HardwareVersion.WISPY_900:
                case HardwareVersion.WISPY_900_1:
                case HardwareVersion.WISPY_900_PRO:
                case HardwareVersion.WISPY_900_PRO_2:
                    // Equality with the limit is rejected too, so the start must be strictly above
                    // it.
                    if (lowerFreqMhz <= (float) SweepFrequencyLimits.MinTwoObjectSweepStart)
                    {
                        throw new SDKException("The starting frequency must be greater than 1519 MHz. Please choose a new starting frequency.", SDKException.ERR_TYPE.WISPY_GENERIC_EXCEPTION);
                    }

                    pointsPer = SpectralBasicConfig.MAX_SAMPLES_TWO_OBJECT;

                    // The upper frequency is clamped to the two-object maximum before dividing, so
                    // a wider request only widens the sweep up to that limit; Math.Abs keeps the
                    // result non-negative.
                    bandwidthKhz = Math.Abs(((upperFreqMhz > (float) SweepFrequencyLimits.MaxTwoObjectSweepStop ? (float) SweepFrequencyLimits.MaxTwoObjectSweepStop : upperFreqMhz) - lowerFreqMhz)/pointsPer)*1000;


                    // This check runs after the bandwidth is computed, but since it throws,
                    // nothing computed here is returned.
                    if (upperFreqMhz < (float) SweepFrequencyLimits.MinTwoObjectSweepStop)
                    {
                        throw new SDKException("The ending frequency must be greater than 1534 MHz. Please choose a new ending frequency.", SDKException.ERR_TYPE.WISPY_GENERIC_EXCEPTION);
                    }

                    pointsPer = SpectralBasicConfig.MAX_SAMPLES_TWO_OBJECT;
                    break;
                case HardwareVersion.WISPY_24X:
                case HardwareVersion.WISPY_24X_POE:
                case HardwareVersion.WISPY_24X_LEGACY:
                case HardwareVersion.WISPY_24X_LEGACY_1:
                case HardwareVersion.WISPY_24X_PRO:
                    pointsPer = SpectralBasicConfig.MAX_SAMPLES_NEW;
                    break;
            }

            // When one point's bandwidth exceeds the total RBW limit, pointsPer becomes the limit
            // divided by that bandwidth, so the product below equals the limit's integer part:
            // with 300 kHz per point and a limit of 200, pointsPer is 200/300 and the total is
            // 200.
            if (bandwidthKhz > (float)SpectralBasicConfig.MAX_RBW_KHZ_TOTAL)
            {
                pointsPer = (int)SpectralBasicConfig.MAX_RBW_KHZ_TOTAL / bandwidthKhz;

            }

            var totalBwKhz = bandwidthKhz * pointsPer;
            var id = string.Format(U.ID_FORMAT_FOR_SERIES_TWO_CALCULATED, lowerFreqMhz, upperFreqMhz);

            var pc = new PresetConfig(deviceId, id, lowerFreqMhz, upperFreqMhz, bandwidthKhz, totalBwKhz, U.DEFAULT_DWELL_TIME_10X_US, U.DEFAULT_TAG, U.DEFAULT_VTYPE, U.DEFAULT_VTEMP_ADJ);
            return CreateConfigFromPresetConfig(pc);
        }

        public static IDeviceConfig CreateConfigFromPresetConfig(PresetConfig pc)
        {
            // Validate changes the caller's PresetConfig in place (dwell time and dither steps),
            // not a copy.
            Validate(pc);

            IDeviceConfig newConfig;

            var version = GetVTypeFromPresetConfig(pc);

            // Versions that map to HardwareVType.None, such as WISPY_900 or the 900 PRO variants,
            // give a null result here.
            switch (version)
            {
                case HardwareVType.V2:
                    newConfig = new DeviceConfigV2(pc).FactoryPopulateDefaultConfigValues();
                    break;
                case HardwareVType.V3:
                    newConfig = new DeviceConfigV3(pc).FactoryPopulateDefaultConfigValues();
                    break;
                case HardwareVType.V4: case HardwareVType.V5: case HardwareVType.V6:
                    newConfig = new DeviceConfigV456(pc).FactoryPopulateDefaultConfigValues();
                    break;
                default:
                    newConfig = null;
                    break;
            }

            return newConfig;
        }

        public static IDeviceConfig GenerateDefaultConfig(DeviceIdentifier deviceId)
        {
            var configs = GetAllPresetConfigsForDevice(deviceId);
    
            if (configs.Count == 0)
            {
                // Raised when every preset was skipped as null or not applicable, or none exist.
                throw new ApplicationException(U.NO_CONFIG_FOUND_FOR_DEVICE);
            }

            return configs[U.DEFAULT_INDX_INTO_CONFIG_LIST];
        }

        public static IDeviceConfig GenerateDefaultFiveGhzConfig(DeviceIdentifier deviceId)
        {
            // Total bandwidth is the default RBW times the maximum new-style point count.
            var pc = new PresetConfig(deviceId, U.DEFAULT_5_GHZ_DESC, U.DEFAULT_5_GHZ_START_FREQ_MHZ, U.DEFAULT_5_GHZ_STOP_FREQ_MHZ, U.DEFAULT_5_GHZ_RBW_KHZ, U.DEFAULT_5_GHZ_RBW_KHZ * SpectralBasicConfig.MAX_SAMPLES_NEW, U.DEFAULT_DWELL_TIME_10X_US, U.DEFAULT_TAG, U.DEFAULT_VTYPE, U.DEFAULT_VTEMP_ADJ);
            return CreateConfigFromPresetConfig(pc);
        }

        public static IDeviceConfig GenerateDefaultTwoGhzConfig(DeviceIdentifier deviceId)
        {
            var pc = new PresetConfig(deviceId, U.DEFAULT_2_GHZ_DESC, U.DEFAULT_2_GHZ_START_FREQ_MHZ, U.DEFAULT_2_GHZ_STOP_FREQ_MHZ, U.DEFAULT_2_GHZ_RBW_KHZ, U.DEFAULT_2_GHZ_RBW_KHZ * SpectralBasicConfig.MAX_SAMPLES_NEW, U.DEFAULT_DWELL_TIME_10X_US, U.DEFAULT_TAG, U.DEFAULT_VTYPE, U.DEFAULT_VTEMP_ADJ);
            return CreateConfigFromPresetConfig(pc);
        }

        public static List<IDeviceConfig> GetAllPresetConfigsForDevice(DeviceIdentifier deviceId)
        {
            var allPresetConfigs = PresetConfig.GetAllPresetConfigs(deviceId);

            var returnList = new List<IDeviceConfig>();

            foreach (var pc in allPresetConfigs)
            {
                var newConfig = CreateConfigFromPresetConfig(pc);

                if (newConfig == null)
                {
                    continue;
                }

                if (!newConfig.CanBeAppliedToDevice(deviceId))
                {
                    continue;
                }

                returnList.Add(newConfig);
            }

            return returnList;
        }

        private static float GetBandwidthForRange(float range, int pointsPerSweep)
        {
            return range/pointsPerSweep*1000;
        }

        private static void Validate(PresetConfig pc)
        {
            var vType = GetVTypeFromPresetConfig(pc);

            // A zero dwell time is treated as unset and replaced with a per-generation default; a
            // non-zero value is kept.
            if (pc.ItsDwellTime10XUs == 0)
            {
                // For V-types below V4 in enum order, each later check overrides the earlier one,
                // so a bandwidth above both thresholds ends with the "over max" dwell time.
                if (vType < HardwareVType.V4)
                {
                    pc.ItsDwellTime10XUs = (byte)U.MAX_DWELL_TIME_X10_US_GEN_3;

                    if (pc.ItsBandwidthKhz > (int) U.MIN_KHZ_BANDWIDTH_TO_TRIGGER_CHANGE)
                    {
                        pc.ItsDwellTime10XUs = (byte)U.DWELL_TIME_X_10_US_GEN_3_OVER_100KHZ;
                    }
                    if (pc.ItsBandwidthKhz > (int) U.MAX_KHZ_BANDWIDTH_TO_TRIGGER_DITHER_CHANGE)
                    {
                        pc.ItsDwellTime10XUs = (byte)U.DWELL_TIME_X_10_US_GEN_3_OVER_MAX_KHZ_BANDWIDTH;
                    }
                }
                else
                {
                    pc.ItsDwellTime10XUs = (byte)U.MAX_DWELL_TIME_X_10_US_GEN_4_5_6;
                }
            }

            // Dither steps are always reset to zero, whatever the preset held.
            pc.ItsDitherSteps = 0;
        }

        public static HardwareVType GetVTypeFromDevice(ISweepDevice device)
        {
            var version = device.ItsDeviceIdentifier.ItsHardwareVersion;
            // The tag comes from the device's current config, so the result can change after a
            // different config is applied.
            var tag = device.ItsDeviceConfig.ItsConfigTag;
            return GetVTypeFromVersionAndTag(version, tag);
        }

        public static HardwareVType GetVTypeFromPresetConfig(PresetConfig pc)
        {
            var version = pc.ItsDeviceIdentifier.ItsHardwareVersion;
            var tag = pc.ItsConfigTag;
            return GetVTypeFromVersionAndTag(version, tag);
        }

        public static HardwareVType GetVTypeFromVersionAndTag(HardwareVersion version, byte tag)
        {
            switch (version)
            {
                case HardwareVersion.WISPY_22:
                    return HardwareVType.V2;


                case HardwareVersion.WISPY_24X_LEGACY:
                case HardwareVersion.WISPY_24X_LEGACY_1:
                case HardwareVersion.WISPY_24X_PRO:
                    return HardwareVType.V3;


                case HardwareVersion.WISPY_24X:
                case HardwareVersion.WISPY_24X_POE:

                case HardwareVersion.WISPY_900_1:
                case HardwareVersion.UNKNOWN:
                    // For these versions a zero config tag selects V4 and any other tag selects
                    // V5.
                    if (tag == 0) return HardwareVType.V4;
                    return HardwareVType.V5;

                case HardwareVersion.WISPY_900_1X:
                    return HardwareVType.V6;
                default:
                    // Every version not listed maps to None, which CreateConfigFromPresetConfig
                    // turns into a null config.
                    return HardwareVType.None;
            }
        }
    }
}
