namespace RalnoVan.Helper
{
    /// <summary>
    /// Hidden-string holder: each member answers an opaque key of its own (its name).
    /// </summary>
    public static class Strings
    {
        public static string SPACE_STRING => nameof(SPACE_STRING);
        public static string COMMA_SEPARATOR_STRING => nameof(COMMA_SEPARATOR_STRING);
    }
}
