/*
 * Code-behind for the send-report window: it focuses the technician ID box on open, moves focus to
 * the send button once the detail form is no longer visible, and takes its view model through a
 * write-only property.
 */
namespace RalnoVan.Technician.Windows.Views
{
    using RalnoVan.Technician.Windows.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SendReportWindow.xaml
    /// </summary>
    internal partial class SendReportWindow : Window
    {
        // Constructors

        public SendReportWindow()
        {
            this.InitializeComponent();
            this.TechnicianIdTextBox.Focus();
            this.ReportDetailFormContainer.IsVisibleChanged += (ignored, alsoIgnored) =>
            {
                // Checking Visibility rather than IsVisible means focus moves only when the
                // container's own setting is Hidden or Collapsed, not when an ancestor hides it.
                if (this.ReportDetailFormContainer.Visibility != Visibility.Visible)
                {
                    this.SendButton.Focus();
                }
            };
        }

        // Properties

        public SendReportViewModel DataSource
        {
            set
            {
                this.DataContext = value;
            }
        }
    }
}
