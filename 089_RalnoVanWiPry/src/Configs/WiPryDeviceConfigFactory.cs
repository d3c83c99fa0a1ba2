using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using System;
using System.Collections.Generic;

namespace RalnoVan.WiPry.Configs
{
    /// <summary>
    /// Provides helper methods for creating device configs for a WiPry device.
    /// </summary>
    public static class WiPryDeviceConfigFactory
    {
        private const int IterationStep = 1000;

        private const float DefaultSweepTimeMs = 6.5f;

        private const float DefaultAmpOffsetDbm = 1.25f;

        private const int FiveGhertzDefaultSteps = 256;

        private const int TwoGhertzDefaultSteps = 128;

        /// <param name="lowerFreqMhz">Lower freq to scan from</param>
        /// <param name="upperFreqMhz">Upper freq to scan to</param>
        /// <param name="deviceId">The parent device of this config</param>
        /// <returns>Config object for the specified frequency range</returns>
        /// <summary>
        /// Generates a config for the specified range. By default, the range will be divided into 256 distinct steps
        /// </summary>
        public static IDeviceConfig CreateConfigForFrequencyRange(DeviceIdentifier deviceId, float lowerFreqMhz, float upperFreqMhz)
        {
            var frequencyRangeMhz = upperFreqMhz - lowerFreqMhz;
            // A span narrower than 6 MHz per step (1536 MHz for 256 steps) is widened by moving
            // the upper bound up; the lower bound never moves.
            if (frequencyRangeMhz < 6 * FiveGhertzDefaultSteps)
            {
                // Example: 5150 to 5350 MHz becomes 5150 to 6686 MHz, since 5150 + 1536 = 6686.
                upperFreqMhz = lowerFreqMhz + 6 * FiveGhertzDefaultSteps;
                frequencyRangeMhz = upperFreqMhz - lowerFreqMhz;
            }

            // At the minimum span of 1536 MHz over 256 steps, this gives 6000 kHz per step.
            var preferredStepSizeKhz = StepSizeKhzFromRangeMhz(frequencyRangeMhz, FiveGhertzDefaultSteps);

            // The resolution bandwidth is always twice the step size, in the same unit as the step
            // (6000 kHz step gives 12000).
            var preferredResolutionBandwidthKhz = preferredStepSizeKhz * 2;
            var preferredConfig = new PresetConfig(
                deviceId,
                string.Empty,
                lowerFreqMhz,
                upperFreqMhz,
                preferredStepSizeKhz,
                preferredResolutionBandwidthKhz,
                1,
                4,
                1);

            var newConfig = CreateConfigFromPresetConfig(preferredConfig);
            // Start and stop are read back from the built config in kHz and divided by 1000, so
            // the name shows MHz.
            newConfig.ItsName = string.Format(Strings.ClarityRangeConfigName, newConfig.ItsStartFreqKhz / 1000f, newConfig.ItsStopFreqKhz / 1000f);

            return newConfig;
        }

        /// <param name="deviceId">The parent device of this config</param>
        /// <param name="startMhz">Lower freq to scan from</param>
        /// <param name="stopMhz">Upper freq to scan to</param>
        /// <returns>Config object for the specified frequency range</returns>
        /// <summary>
        /// Generates a config for the specified range. By default, the range will be divided into 128 distinct steps
        /// </summary>
        public static IDeviceConfig CreateConfigForDeviceFinderRange(DeviceIdentifier deviceId, float startMhz, float stopMhz)
        {
            var frequencyRange = stopMhz - startMhz;
            // The same widening rule with 128 steps: the minimum span is 768 MHz, added above the
            // start frequency.
            if (frequencyRange < 6 * TwoGhertzDefaultSteps)
            {
                stopMhz = startMhz + 6 * TwoGhertzDefaultSteps;
                frequencyRange = stopMhz - startMhz;
            }

            var preferredStepSizeKhz = StepSizeKhzFromRangeMhz(frequencyRange, TwoGhertzDefaultSteps);

            var preferredResolutionBandwidthKhz = preferredStepSizeKhz * 2;
            var preferredConfig = new PresetConfig(
                    deviceId,
                    string.Empty,
                    startMhz,
                    stopMhz,
                    preferredStepSizeKhz,
                    preferredResolutionBandwidthKhz,
                    1,
                    4,
                    1);

            var newConfig = CreateConfigFromPresetConfig(preferredConfig);
            newConfig.ItsName = string.Format(Strings.DeviceFinderRangeConfigName, newConfig.ItsStartFreqKhz / 1000f, newConfig.ItsStopFreqKhz / 1000f);
            return newConfig;
        }

        /// <param name="frequencyRangeMhz">Width of the range in MHz</param>
        /// <param name="numberOfSteps">Number of steps the range is divided into</param>
        /// <returns>Step size in kHz</returns>
        public static float StepSizeKhzFromRangeMhz(float frequencyRangeMhz, int numberOfSteps)
        {
            // Division happens before scaling, so 1536 MHz over 256 steps gives 6 MHz, then 6000
            // kHz. Zero steps yields infinity, not an exception.
            return frequencyRangeMhz / numberOfSteps * 1000;
        }

        /// <param name="pc">Preset config to create a WiPry config from</param>
        /// <returns>WiPry config object</returns>
        /// <summary>
        /// Converts a PresetConfig into a WiPry device config.
        /// </summary>
        public static IDeviceConfig CreateConfigFromPresetConfig(PresetConfig pc)
        {
            return new WiPry.Models.WiPryDeviceConfig(pc);
        }

        /// <summary>
        /// Generates a default configuration for the 5.0 device.
        /// </summary>
        public static IDeviceConfig GenerateDefaultFiveGhzConfig(DeviceIdentifier deviceId)
        {
            return CreateConfigFromPresetConfig(new PresetConfig(
                deviceId,
                Strings.ConfigNameAll5000Mhz,
                5000,
                6000,
                500,
                1000,
                1,
                4,
                1));
        }

        /// <summary>
        /// Generates a default configuration for the 2.4 device.
        /// </summary>
        public static IDeviceConfig GenerateDefaultTwoGhzConfig(DeviceIdentifier deviceId)
        {
            return CreateConfigFromPresetConfig(new PresetConfig(
                deviceId,
                Strings.ConfigNameAll2000MHz,
                2384,
                2484,
                800,
                1600,
                1,
                4,
                1));
        }

        /// <summary>
        /// Generates a default configuration for the 6 GHz device.
        /// </summary>
        public static IDeviceConfig GetDefaultSixGhzConfig(DeviceIdentifier deviceId)
        {
            return CreateConfigFromPresetConfig(new PresetConfig(
                deviceId,
                Strings.Sweep6ghzConfigName,
                1,
                7000,
                6000,
                6000,
                1,
                4,
                1));
        }

        /// <summary>
        /// Builds every preset, then keeps only the configs that are non-null and report they can
        /// be applied to this device, so the result may be empty.
        /// </summary>
        public static List<IDeviceConfig> GetAllPresetConfigsForDevice(DeviceIdentifier deviceId)
        {
            var presetConfigs = CreateAllPresetConfigsForDevice(deviceId);

            var ret = new List<IDeviceConfig>();
            foreach (var presetConfig in presetConfigs)
            {
                var config = CreateConfigFromPresetConfig(presetConfig);
                // The filter preserves preset order, so a list index depends on which presets pass
                // for the device.
                if (config != null && config.CanBeAppliedToDevice(deviceId))
                {
                    ret.Add(config);
                }
            }

            return ret;
        }

        /// <summary>
        /// Generates a default configuration for the 2.4 device.
        /// </summary>
        public static IDeviceConfig GenerateDefaultConfig(DeviceIdentifier deviceId)
        {
            var defaultConfigs = GetAllPresetConfigsForDevice(deviceId);
            if (defaultConfigs.Count == 0)
            {
                throw new ApplicationException(Strings.ErrorUnableToRetrieveDefaultConfig);
            }

            // Takes the second applicable config, not the first. A list with exactly one entry
            // returns that only entry.
            return defaultConfigs.Count > 1 ? defaultConfigs[1] : defaultConfigs[0];
        }

        /// <returns>A list of preset configs for the device</returns>
        private static List<PresetConfig> CreateAllPresetConfigsForDevice(DeviceIdentifier deviceId)
        {
            // Order matters: GenerateDefaultConfig picks by index from the filtered result.
            var presetConfigs = new List<PresetConfig>()
            {
                new PresetConfig(deviceId, Strings.RangeName2312to2382, 2312, 2382, 800, 1600, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName2384to2484, 2384, 2484, 800, 1600, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName2000to7000, 1, 7000, 6000, 6000, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName2384to2484x2, 2384, 2484, 800, 1600, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName2402to2480, 2402, 2480, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName2400to2483, 2400, 2483, 700, 1400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName2438to2462, 2438, 2462, 300, 600, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5150to5350, 5150, 5350, 300, 600, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5470to5725, 5470, 5725, 400, 800, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5725to5825, 5725, 5825, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5150to5250, 5150, 5250, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5250to5350, 5250, 5350, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5470to5600, 5470, 5600, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5600to5725, 5600, 5725, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5825to5845, 5825, 5845, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5845to5865, 5845, 5865, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5865to5885, 5865, 5885, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5885to5905, 5885, 5905, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5730to5750, 5730, 5750, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5750to5770, 5750, 5770, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5770to5790, 5770, 5790, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5790to5810, 5790, 5810, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5955to5975, 5955, 5975, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5975to5995, 5975, 5995, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5955to6175, 5955, 6175, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName5995to6015, 5995, 6015, 200, 400, 1, 4, 1),
                new PresetConfig(deviceId, Strings.RangeName6015to6035, 6015, 6035, 200, 400, 1, 4, 1)
            };

            return presetConfigs;
        }
    }
}
