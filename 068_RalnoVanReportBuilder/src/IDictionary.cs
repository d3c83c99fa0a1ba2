namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Element and attribute names of a text block in a saved report; each name is the constant's own name.
    /// </summary>
    public static class IDictionary
    {
        public const string ReportRow = "ReportRow";
        public const string Version = "Version";
        public const string CurrentVersion = "1";
        public const string TextPanelType = "TextPanelType";
        public const string HeaderText = "HeaderText";
        public const string Text = "Text";
    }
}
