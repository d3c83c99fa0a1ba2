namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// Texts of the text filter controls, not in this code base: each member hands back an opaque
    /// key of its own (its name).
    /// </summary>
    internal static class Messages
    {
        public static string TEXT_FILTER_CONTROLS_SEARCH_INPUT_FORMAT => nameof(TEXT_FILTER_CONTROLS_SEARCH_INPUT_FORMAT);

        public static string TEXT_FILTER_CONTROLS_GENERIC_SEARCH_DESCRIPTION => nameof(TEXT_FILTER_CONTROLS_GENERIC_SEARCH_DESCRIPTION);
    }
}
