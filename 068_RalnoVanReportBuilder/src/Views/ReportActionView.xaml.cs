/*
 * Declares fixed width limits, a scale factor, a size multiplier and a drag-state flag for one
 * part of a partial WPF user control.
 */
using RalnoVan.Infrastructure.Views;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.ReportBuilder.Views
{
    public partial class ReportActionView : UserControl
    {
        private const double ReportWidth = 350.0;
        private const double TargetScaleFactor = 1.0;
        private const double MaxReportWidth = 8000.0;
        private const double MaxSizeMultiplier = 0.4;
        /// <summary>
        /// Defaults to false until code elsewhere in the class sets it.
        /// </summary>
        private bool isDragging;
    }
}
