namespace Chanalyzer
{
    /// <summary>
    /// Resource class of the devices' display names (key holder): no resource file of it is in
    /// this code base, so each lookup hands back an opaque key of its own made of the name asked for.
    /// </summary>
    internal static class DeviceLanguage
    {
        internal static KeyLookup ResourceManager { get; } = new KeyLookup();

        internal sealed class KeyLookup
        {
            internal string GetString(string name)
            {
                return nameof(DeviceLanguage) + "." + name;
            }
        }
    }
}

namespace Chanalyzer
{
    /// <summary>
    /// The devices' display names for the device menus, looked up in <see cref="DeviceLanguage"/> (opaque
    /// keys of their own, as that holder gives).
    /// </summary>
    internal sealed class DeviceName
    {
        internal static DeviceName Instance { get; } = new DeviceName();

        internal string GetDeviceName(string deviceKey)
        {
            return string.IsNullOrEmpty(deviceKey) ? null : DeviceLanguage.ResourceManager.GetString(deviceKey);
        }
    }
}
