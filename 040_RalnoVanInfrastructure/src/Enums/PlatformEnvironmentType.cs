/*
 * Lists platform environment kinds; several later names reuse earlier members' values.
 */
namespace RalnoVan.Infrastructure.Enums
{
    public enum PlatformEnvironmentType
    {
        Xp,
        Mac,
        Other,
        /// <summary>
        /// XP equals Xp (0), so Vista_And_Above becomes 1 and NDIS 2.
        /// </summary>
        XP = Xp, Vista_And_Above, NDIS, Windows = Vista_And_Above, Native = NDIS
    }
}
