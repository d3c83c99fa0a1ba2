/*
 * Names two element type codes as byte values, so a single byte can be cast to this enum.
 */
namespace RalnoVan.IoctlNdis
{
    public enum IeType : byte
    {
        HtCapabilities = 45,
        HtExtendedCapabilities = 61
    }
}
