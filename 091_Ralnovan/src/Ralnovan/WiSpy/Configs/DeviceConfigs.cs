using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// The configs 042 SweepDeviceStore gives the active analyzer as the shown band changes, made by
    /// <see cref="DeviceConfigFactory"/>: entering the 2.4 GHz band the default 2.4 GHz config, leaving it (and
    /// for any other device) the device's default preset.
    /// </summary>
    public static class DeviceConfigs
    {
        public static IDeviceConfig GetThinned24Config(DeviceIdentifier identifier) => DeviceConfigFactory.GenerateDefaultTwoGhzConfig(identifier);

        public static IDeviceConfig GetFullBandConfig(DeviceIdentifier identifier) => DeviceConfigFactory.GenerateDefaultConfig(identifier);

        public static IDeviceConfig GetDefaultConfig(DeviceIdentifier identifier) => DeviceConfigFactory.GenerateDefaultConfig(identifier);
    }
}
