using System;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// Builds a device config for a frequency range from what a device's capabilities allow.
    /// </summary>
    public static class DeviceCapabilitiesConfigs
    {
        extension(IDeviceCapabilities capabilities)
        {
            /// <summary>
            /// A config sweeping <paramref name="startMhz"/> to <paramref name="stopMhz"/> within the band that holds
            /// the start (the range is cut to that band), with as many points as the device takes and a step
            /// inside the band's step limits; the filter is the narrowest of the band's that is not narrower
            /// than the step (the widest where all are). The dwell time is left at zero, the device's default.
            /// Null for a device without capabilities.
            /// </summary>
            public IDeviceConfig CreateDeviceConfig(float startMhz, float stopMhz)
            {
                if (capabilities == null)
                {
                    return null;
                }

                var band = BandOf(capabilities, startMhz * 1e6f);
                var startHz = Math.Max(startMhz * 1e6f, capabilities.ItsFrequencyMinHzForBand[band]);
                var stopHz = Math.Min(stopMhz * 1e6f, capabilities.ItsFrequencyMaxHzForBand[band]);
                if (stopHz <= startHz)
                {
                    return null;
                }

                var maxPoints = Math.Max(2, capabilities.ItsMaxNumberOfSteps);
                var stepHz = (stopHz - startHz) / (maxPoints - 1);
                stepHz = Math.Max(stepHz, capabilities.ItsMinStepSizeKhzForBand[band] * 1000f);
                stepHz = Math.Min(stepHz, capabilities.ItsMaxStepSizeKhzForBand[band] * 1000f);
                var points = (int)Math.Max(2, Math.Min(maxPoints, Math.Floor((stopHz - startHz) / stepHz) + 1));

                var filterKhz = NarrowestFilterNotBelow(capabilities.ItsResolutionBandwidthKhzArrayForBand[band], stepHz / 1000f);
                var config = new DeviceConfigAuto
                {
                    ItsName = string.Format("{0} - {1}", startMhz, stopMhz),
                    ItsStartFreqHz = (ulong)Math.Round(startHz),
                    ItsStepSizeHz = (uint)Math.Round(stepHz),
                    ItsPointsPerSweep = (ushort)points,
                    ItsFilterBwHz = (uint)Math.Round(filterKhz * 1000f)
                };
                config.ItsStopFreqHz = config.ItsStartFreqHz + (ulong)config.ItsStepSizeHz * (ulong)(points - 1);
                return config.FactoryPopulateDefaultConfigValues();
            }
        }

        /// <summary>The band holding the frequency; below all bands the first, else the last band that starts at or below it.</summary>
        private static int BandOf(IDeviceCapabilities capabilities, float frequencyHz)
        {
            var band = 0;
            for (var index = 0; index < capabilities.ItsNumBands; index++)
            {
                if (frequencyHz >= capabilities.ItsFrequencyMinHzForBand[index])
                {
                    band = index;
                }
            }

            return band;
        }

        private static float NarrowestFilterNotBelow(float[] filtersKhz, float stepKhz)
        {
            var chosen = float.MaxValue;
            var widest = 0f;
            foreach (var filterKhz in filtersKhz)
            {
                widest = Math.Max(widest, filterKhz);
                if (filterKhz >= stepKhz && filterKhz < chosen)
                {
                    chosen = filterKhz;
                }
            }

            return chosen == float.MaxValue ? widest : chosen;
        }
    }
}
