namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    ///     The names the older report editor (RalnoVan.ReportBuilder.PropertiesRichTextBox) calls this box by: the
    ///     same text and selection members.
    /// </summary>
    public partial class HtmlRichTextBox
    {
        /// <summary>
        ///     True while the box fills itself from HTML (<see cref="IsUpdating" />).
        /// </summary>
        public bool InternalUpdating
        {
            get { return IsUpdating; }
        }

        /// <summary>
        ///     The text as HTML; the editor always asks for the whole of it, so the two flags change nothing.
        /// </summary>
        public string GetHTML(bool includeStyles, bool includeParagraphs)
        {
            return GetHtml();
        }

        public bool IsSubScript()
        {
            return SelectionSubscript;
        }

        public bool IsSuperScript()
        {
            return SelectionSuperscript;
        }

        public void SetSubScript(bool value)
        {
            SelectionSubscript = value;
        }

        public void SetSuperScript(bool value)
        {
            SelectionSuperscript = value;
        }
    }
}
