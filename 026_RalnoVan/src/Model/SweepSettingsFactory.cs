/*
 * Builds sweep settings for a device by choosing the settings class from its hardware version and
 * filling it from frequencies in MHz and resolution and filter bandwidth in kHz. The defaults path
 * and the six-argument preset overload both funnel into the seven-argument overload, which
 * converts the units.
 */
using System;

namespace RalnoVan.Model
{
    public static class SweepSettingsFactory
    {
        public static ISweepSettings CreateDefaultSettings(Device device)
        {
            switch (device.MyHardwareVersion)
            {
                case HardwareVersion.WiSpy24X:
                case HardwareVersion.WiSpyDBx:
                    // Both supported versions share one preset: 2400 to 2495 MHz, 333.3 kHz
                    // resolution and a 200 kHz filter, which the next overload maps to 4 readings
                    // per step.
                    return CreateSettingsFromPresetConfig(device, "Default Full View (100 channel)", 2400f, 2495f, 333.3f, 200f);
            }
            throw new ApplicationException("Cannot create default settings for this device type");
        }

        public static ISweepSettings CreateSettingsFromPresetConfig(Device device, string name, float startFrequencyMHz, float stopFrequencyMHz, float frequencyResolutionkHz, float filterBandwidthkHz)
        {
            // Wider filters get fewer readings per step: up to 75 kHz gives 8, above 75 up to 125
            // gives 6, and above 125 gives 4.
            var readingsPerStep = 8;
            if (filterBandwidthkHz > 75f)
            {
                readingsPerStep = 6;
            }
            if (filterBandwidthkHz > 125f)
            {
                readingsPerStep = 4;
            }
            return CreateSettingsFromPresetConfig(device, name, startFrequencyMHz, stopFrequencyMHz, frequencyResolutionkHz, filterBandwidthkHz, readingsPerStep);
        }
        public static ISweepSettings CreateSettingsFromPresetConfig(Device device, string name, float startFrequencyMHz, float stopFrequencyMHz, float frequencyResolutionkHz, float filterBandwidthkHz, int readingsPerStep)
        {
            ISweepSettings settings = null;
            switch (device.MyHardwareVersion)
            {
                case HardwareVersion.WiSpy24X:
                    // Initializer order matters: start and step must be set before stop, because
                    // the stop setter converts the span into a point count using both. The filter
                    // bandwidth is truncated to whole kHz before the nearest-entry match.
                    settings = new SweepSettings24X
                    {
                        MyStartFrequencyHz = startFrequencyMHz * 1E6f,
                        MyStepSizeHz = frequencyResolutionkHz * 1000f,
                        MyStopFrequencyHz = stopFrequencyMHz * 1E6f,
                        MyFilterBandwidthKhz = (uint)filterBandwidthkHz,
                        MyReadingsPerStep = (byte)readingsPerStep,
                        MyName = name,
                    };
                    break;
                case HardwareVersion.WiSpyDBx:
                    settings = new SweepSettingsV3(device)
                    {
                        MyStartFrequencyHz = startFrequencyMHz * 1E6f,
                        MyStepSizeHz = frequencyResolutionkHz * 1000f,
                        MyStopFrequencyHz = stopFrequencyMHz * 1E6f,
                        MyFilterBandwidthKhz = (uint)filterBandwidthkHz,
                        MyReadingsPerStep = (byte)readingsPerStep,
                        MyName = name
                    };
                    break;
            }
            // Remains null for hardware versions not handled by the switch.
            return settings;
        }
    }
}
