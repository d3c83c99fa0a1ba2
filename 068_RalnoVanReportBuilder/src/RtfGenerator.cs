/*
 * Converts an HTML file into a Unicode RTF file through the SautinSoft converter. The page footer
 * is given borders whose four sides are all set to none.
 */
using SautinSoft;
using HtmlToRtf = SautinSoft.HtmlToRtf;

namespace RalnoVan.ReportBuilder
{
    public static class RtfGenerator
    {
        public static int Generate (string htmlFile, string rtfFile)
        {
            var sh = new HtmlToRtf ();
            var regkey = "<SAUTINSOFT-SERIAL>";

            sh.OutputFormat = HtmlToRtf.eOutputFormat.rtf;
            sh.Encoding = HtmlToRtf.eEncoding.Unicode;
            // Normalize list item numbers
            sh.NormalizeListItems = true;

            // The serial is assigned before conversion, together with the other settings.
            sh.Serial = regkey;

            CBorder bl, bt, br, bb;
            bl = new CBorder (HtmlToRtf.eBorderStyle.none);
            bt = new CBorder (HtmlToRtf.eBorderStyle.none);
            br = new CBorder (HtmlToRtf.eBorderStyle.none);
            bb = new CBorder (HtmlToRtf.eBorderStyle.none);

            HtmlToRtf.CHeaderFooter cFooter = new HtmlToRtf.CHeaderFooter ();
            cFooter.Borders = new CBorders (bl, bt, br, bb);
            sh.Footer = cFooter;

            // Returns the converter's integer result from ConvertFile unchanged, so callers must
            // interpret it.
            return sh.ConvertFile (htmlFile, rtfFile);
        }
    }
}
