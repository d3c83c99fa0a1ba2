/*
 * Hardware revision levels V1 to V6, with None as the zero default.
 */
namespace RalnoVan.WiSpy.Enums
{
    public enum HardwareVType
    {
        None = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6
    }
}
