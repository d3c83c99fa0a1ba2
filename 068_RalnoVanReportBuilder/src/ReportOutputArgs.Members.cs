using System.Collections.Generic;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    public partial class ReportOutputArgs
    {
        public string Title => ItsTitle;

        public List<AbstractReportBlockViewModel> Blocks => ItsBlocks;

        /// <summary>
        /// The folder the HTML page and its image folder are written to.
        /// </summary>
        public string HtmlFolder()
        {
            return ItsSaveLocation;
        }

        public string HtmlFileName()
        {
            return ItsSaveAsName;
        }
    }
}
