/*
 * Gives the one-byte command codes. Each value is explicit, so reordering the members leaves the
 * codes unchanged.
 */
namespace RalnoVan.WiPry.Enums
{
    public enum WiPryClarityCommand : byte
    {
        DISCOVER = 0x03,
        SETTINGS = 0x02,
        DATA_POWER = 0x01,
        STATUS = 0x04,
        DATA_SPECTRUM = 0x05,
        DATA_STOP = 0x06,
        DATA_SSID = 0x07,
        CHALLENGE = 0x00
    }
}
