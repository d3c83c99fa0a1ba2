/*
 * Holds the settings for one report output: save location, save-as name, title and the block view
 * models. It also records a preparation timestamp. All properties are fixed at construction.
 */
using System;
using System.Collections.Generic;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    public partial class ReportOutputArgs
    {
        public ReportOutputArgs (string loc, string saveas, string title,
                                 List<AbstractReportBlockViewModel> blocks)
        {
            ItsSaveLocation = loc;
            // Captured once, in UTC, and formatted with the current culture's default DateTime
            // format.
            ItsPreparedDate = DateTime.UtcNow.ToString ();
            // The caller's list object is stored as is, so later changes to it show up here.
            ItsBlocks = blocks;
            ItsSaveAsName = saveas;
            ItsTitle = title;
        }

        public List<AbstractReportBlockViewModel> ItsBlocks { get; private set; }
        public string ItsPreparedDate { get; private set; }
        public string ItsSaveAsName { get; private set; }
        public string ItsSaveLocation { get; private set; }
        public string ItsTitle { get; private set; }
    }
}
