// Stand-in for TuesPechkin (not served by any registry here): the document to convert and its settings.
using System.Collections.Generic;
using System.Drawing.Printing;

namespace TuesPechkin
{
    public enum Unit
    {
        Centimeters
    }

    public class MarginSettings
    {
        /// <summary>Margin on all four sides, in <see cref="Unit"/>.</summary>
        public double All { get; set; }

        public Unit Unit { get; set; }
    }

    public class GlobalSettings
    {
        public bool ProduceOutline { get; set; }

        public string DocumentTitle { get; set; }

        /// <summary>Letter or A4; other sizes are laid out as Letter.</summary>
        public PaperKind PaperSize { get; set; } = PaperKind.Letter;

        public MarginSettings Margins { get; } = new MarginSettings();
    }

    /// <summary>One page source: a local HTML file (path or file: URI).</summary>
    public class ObjectSettings
    {
        public string PageUrl { get; set; }
    }

    public class HtmlToPdfDocument
    {
        public GlobalSettings GlobalSettings { get; } = new GlobalSettings();

        public List<ObjectSettings> Objects { get; } = new List<ObjectSettings>();
    }

    /// <summary>Where the native engine would be deployed; nothing is deployed here.</summary>
    public interface IDeployment
    {
    }

    public class TempFolderDeployment : IDeployment
    {
    }

    public class WinAnyCPUEmbeddedDeployment : IDeployment
    {
        public WinAnyCPUEmbeddedDeployment(IDeployment physical)
        {
        }
    }

    public class PdfToolset
    {
        public PdfToolset(IDeployment deployment)
        {
        }
    }
}
