using System;

namespace RalnoVan.ReportBuilder.Event
{
    /// <summary>
    /// What a new report is made for (<see cref="CreateNewReportEvent" />'s arguments): the program that asks for
    /// it, one value per program.
    /// </summary>
    public class ReportBuilderParameters : EventArgs
    {
        public static class ReportBuilderEnum
        {
            public static readonly ReportBuilderParameters Chan = new ReportBuilderParameters(nameof(Chan));
        }

        ReportBuilderParameters(string programName)
        {
            ItsProgramName = programName;
        }

        public string ItsProgramName { get; }
    }
}
