using System.Collections.Generic;
using RalnoVan.ReportBuilder.Interface;

namespace RalnoVan.ReportBuilder.Implementation
{
    /// <summary>
    /// The reportable views by the key a block keeps of the view it came from (its base name): the dictionary the
    /// block view models resolve their views in.
    /// </summary>
    public static class ReportBlockRegistry
    {
        public static Dictionary<string, IReportable> Reportables => GlobalSttgReportableDict.graphDict;
    }
}
