using System.Windows.Forms;
using Ninject;
using RalnoVan.Diagnostics;
using RalnoVan.ReportBuilder.View;

namespace Chanalyzer
{
    /// <summary>
    /// Brings up the program's one report builder window (bound as a singleton in the program's kernel) beside the
    /// main window.
    /// </summary>
    public static class ReportBuildingFacade
    {
        public static void ShowReportBuilder(Form owner)
        {
            ReportBuilderWindow window = NinjectKernelFactory.Instance.Kernel.Get<ReportBuilderWindow>();
            if (!window.Visible)
            {
                window.Show(owner);
            }
            window.BringToFront();
        }
    }
}
