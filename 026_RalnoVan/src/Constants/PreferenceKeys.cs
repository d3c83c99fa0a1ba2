namespace RalnoVan.Constant
{
    /// <summary>
    /// Names of stored preferences. Hidden-string holder: each member answers an opaque key of its
    /// own (its name).
    /// </summary>
    public static class PreferenceKeys
    {
        public static string DRAG_CONTROL_GRAPH_WIDTH => nameof(DRAG_CONTROL_GRAPH_WIDTH);
    }
}
