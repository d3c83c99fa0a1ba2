namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// Resource helpers that the Monolith's warning windows and folder access controller import with
    /// <c>using static</c>; none of them calls a member of it.
    /// </summary>
    public static class ResourceUtils
    {
    }
}
