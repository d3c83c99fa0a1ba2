using System.Xml.Xsl;

namespace RalnoVan.Html.Transforms
{
    /// <summary>
    /// Turns a downloaded RSS file into the news HTML page with the XSL style sheet the settings
    /// name (RssStyleSheetPath).
    /// </summary>
    public class RssTransformer
    {
        /// <summary>
        /// Writes htmlFile from rssFile; a missing style sheet or a malformed feed throws.
        /// </summary>
        public void RssToHtml(string rssFile, string htmlFile)
        {
            var transform = new XslCompiledTransform();
            transform.Load(RalnoVan.Settings.Properties.Settings.Default.RssStyleSheetPath);
            transform.Transform(rssFile, htmlFile);
        }
    }
}
