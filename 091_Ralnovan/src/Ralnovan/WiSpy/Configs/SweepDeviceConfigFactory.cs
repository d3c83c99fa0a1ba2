using System.Collections.Generic;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// Creates device configs for any sweep device: a WiPry-family device (hardware versions 13 and 14)
    /// takes its configs from the WiPry factory, every other device from the Wi-Spy factory.
    /// </summary>
    public static class SweepDeviceConfigFactory
    {
        /// <summary>The preset configs the identified device can sweep.</summary>
        public static List<IDeviceConfig> GetAllPresetConfigsForDevice(DeviceIdentifier deviceId)
        {
            return IsWiPry(deviceId)
                ? WiPryDeviceConfigFactory.GetAllPresetConfigsForDevice(deviceId)
                : DeviceConfigFactory.GetAllPresetConfigsForDevice(deviceId);
        }

        /// <summary>The config of the preset's device made from the preset.</summary>
        public static IDeviceConfig CreateConfigFromPresetConfig(PresetConfig pc)
        {
            return IsWiPry(pc.ItsDeviceIdentifier)
                ? WiPryDeviceConfigFactory.CreateConfigFromPresetConfig(pc)
                : DeviceConfigFactory.CreateConfigFromPresetConfig(pc);
        }

        private static bool IsWiPry(DeviceIdentifier deviceId)
        {
            return deviceId.ItsHardwareVersion == HardwareVersion.WiPryClarity
                || deviceId.ItsHardwareVersion == HardwareVersion.WiSpyLucid;
        }
    }
}
