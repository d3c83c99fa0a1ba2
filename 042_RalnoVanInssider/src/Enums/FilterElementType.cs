/*
 * Enumerates the attributes a filter query can target, numbered from 0.
 */
namespace RalnoVan.Inssider.Enums
{
    public enum FilterElementType
    {
        Ssid = 0,
        MacAddress = 1,
        Channel = 2,
        Signal = 3,
        Band = 4,
        Security = 5,
        PhyType = 6
    }
}
