using RalnoVan.WiSpy.Enums;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// The kind of analyzer an identifier names, as 042 SweepDeviceStore tells apart the two kinds that
    /// have a thinned 2.4 GHz config. A Wi-Spy 2.4x of either revision is <see cref="WiPryWispy24X"/>;
    /// no identifier of this model is a <see cref="WiPryEye"/>, and every other one is <see cref="Other"/>.
    /// </summary>
    public enum DeviceTypeId
    {
        Other,
        WiPryWispy24X,
        WiPryEye
    }

    public static class DeviceTypeIdExtensions
    {
        extension(DeviceIdentifier identifier)
        {
            public DeviceTypeId DeviceTypeId =>
                identifier.ItsHardwareVersion == HardwareVersion.WiSpy24X || identifier.ItsHardwareVersion == HardwareVersion.WiSpy24X2
                    ? DeviceTypeId.WiPryWispy24X
                    : DeviceTypeId.Other;
        }
    }
}
