namespace RalnoVan.Localization
{
    /// <summary>
    /// Hidden-string holder for the About form's licence texts: each member answers an opaque key of
    /// its own (its name), which LocalizedValueResolver then looks up.
    /// </summary>
    public static class ChAir
    {
        public static string DAYS => nameof(DAYS);
        public static string EXPIRED => nameof(EXPIRED);
        public static string MANAGE_ORGANIZATION => nameof(MANAGE_ORGANIZATION);
    }
}
