namespace Chanalyzer
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using RalnoVan.ReportBuilder.Interface;

    /// <summary>
    /// The report members of the main form that no other file holds.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Hands the report builder the views that can go into a report, by the base name of their report data
        /// (the key the report blocks keep): the form's hardware configuration, marker table and networks graph,
        /// and every reportable control on the form. Runs again when notes change what the views show.
        /// </summary>
        private void BuildReport()
        {
            var candidates = new List<object>
            {
                this.hardwareConfigurationController,
                ItsMarkerTableView,
                GetNetworksGraphView()
            };
            candidates.AddRange(ReportableControls(this));

            var reportViews = new Dictionary<string, IReportable>();
            foreach (IReportable reportable in candidates.OfType<IReportable>())
            {
                string key = reportable.ItsReportData?.ItsBaseName;
                if (key != null && !reportViews.ContainsKey(key))
                {
                    reportViews.Add(key, reportable);
                }
            }

            GetReportBuilderController()?.SetReportViews(reportViews);
        }

        private static IEnumerable<object> ReportableControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is IReportable)
                {
                    yield return control;
                }
                foreach (object child in ReportableControls(control))
                {
                    yield return child;
                }
            }
        }
    }
}
