/*
 * Three table display modes; the extra names on the last line are aliases.
 */
namespace RalnoVan.Inssider.Enums
{
    public enum GroupTableDisplayMode
    {
        Full,
        Partial,
        Summary,
        /// <summary>
        /// Aliases add no values: Detail and PartialTable equal Partial (1), Default and FullTable
        /// equal Full (0).
        /// </summary>
        Detail = Partial, PartialTable = Partial, Default = Full, FullTable = Full
    }
}
