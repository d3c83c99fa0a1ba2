using System.Collections.Generic;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// The older names the main form calls the device, its config and its identifier by, each read from
    /// (or written to) the member of the built model that holds it.
    /// </summary>
    public static class SweepDeviceOlderNames
    {
        extension(IDeviceConfig config)
        {
            /// <summary>The config's name (a preset key such as the dual-band one, or a user's name).</summary>
            public string Name
            {
                get { return config.ItsName; }
                set { config.ItsName = value; }
            }

            /// <summary>The key the device menus list the config under: its name.</summary>
            public string DeviceKey => config.ItsName;

            /// <summary>Whether the config can be applied to the identified hardware.</summary>
            public bool Supports(DeviceIdentifier identifier) => config.CanBeAppliedToDevice(identifier);
        }

        extension(ISweepDevice device)
        {
            public DeviceIdentifier DeviceIdentifier => device.ItsDeviceIdentifier;

            public DeviceIdentifier Identifier => device.ItsDeviceIdentifier;

            public IDeviceConfig DeviceConfig => device.ItsDeviceConfig;

            /// <summary>The config the device sweeps first.</summary>
            public IDeviceConfig PrimaryConfig => device.ItsDeviceConfig;

            /// <summary>The config it alternates with (ping-pong), null when it sweeps one range.</summary>
            public IDeviceConfig SecondaryConfig => device.ItsPingPongConfig;

            public IDeviceCapabilities Capabilities => device.ItsDeviceCapabilities;
        }

        extension(DeviceIdentifier identifier)
        {
            /// <summary>A config for this hardware over the given range (MHz).</summary>
            public IDeviceConfig CreateConfig(float startMhz, float stopMhz) =>
                DeviceConfigFactory.CreateConfigForFrequencyRange(identifier, startMhz, stopMhz);

            /// <summary>The preset configs this hardware offers.</summary>
            public List<IDeviceConfig> ToConfigList() => DeviceConfigFactory.GetAllPresetConfigsForDevice(identifier);
        }
    }
}
