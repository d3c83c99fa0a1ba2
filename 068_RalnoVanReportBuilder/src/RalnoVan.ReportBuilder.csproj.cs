using System.Text;
using SautinSoft;
using System.Drawing.Printing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.ReportBuilder
{
    public static class RTFGenerator
    {
        public static int Generate(string htmlFile, string rtfFile)
        {
            HtmlToRtf htmlToRtf = new HtmlToRtf { Serial = "YOUR-HTMLTORTF-SERIAL", OutputFormat = HtmlToRtf.eOutputFormat.Rtf, Encoding = HtmlToRtf.eEncoding.UTF8, PreserveTables = true };
            htmlToRtf.PageStyle.PageSize.Letter();

            //Construct the header/footer
            HtmlToRtf.CHeaderFooter htmlToRtfFooter = new HtmlToRtf.CHeaderFooter();
            htmlToRtfFooter.Text("© 2014 RalnoVan, LLC");
            htmlToRtf.Footer = htmlToRtfFooter;

            // The converter's own integer status code is passed back to the caller unchanged.
            return htmlToRtf.ConvertFile(htmlFile, rtfFile);
        }
    }
}
