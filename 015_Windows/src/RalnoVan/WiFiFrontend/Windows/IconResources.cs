namespace RalnoVan.WiFiFrontend.Windows
{
    /// <summary>
    /// The icon glyphs the Wi-Fi state converter shows. The icon font is not in the project, so each glyph is held as
    /// an opaque key of its own (its name).
    /// </summary>
    public static class IconResources
    {
        public static string Stop => nameof(Stop);

        public static string Unlocked20LtGreen => nameof(Unlocked20LtGreen);

        public static string Exclamation => nameof(Exclamation);
    }
}
