/*
 * Three command codes, each fixed to an explicit, non-sequential numeric value.
 */
namespace RalnoVan.WiSpy.Enums
{
    public enum WiSpyCommandEnum
    {
        Config = 16,
        StartSweep = 137,
        Challenge = 149
    }
}
