/*
 * Byte-sized band choices, numbered from zero: TwoGHz 0 through Dual 3.
 */
namespace RalnoVan.WiPry.Enums
{
    public enum SpectrumWiPryFrequency : byte
    {
        TwoGHz,
        FiveGHz,
        SixGHz,
        Dual,
    }
}
