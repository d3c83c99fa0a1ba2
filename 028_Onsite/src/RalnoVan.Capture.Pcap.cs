/// <summary>
/// Fixed network addresses.
/// </summary>
internal static class DeviceAddresses
{
    /// <summary>
    /// Link-local IPv4 address.
    /// </summary>
    public const string LinkLocalAddress = "169.254.16.53";
}
