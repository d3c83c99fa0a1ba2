/*
 * A dialog window that closes with a true result from its button and opens hyperlink targets
 * externally.
 */
using System.Windows;
using System.Windows.Navigation;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for WarningWindow.xaml
    /// </summary>
    public partial class WarningWindow : Window
    {
        public WarningWindow()
        {
            InitializeComponent();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // When the window was shown with ShowDialog, assigning DialogResult closes it and
            // makes ShowDialog return true.
            DialogResult = true;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ExternalLinkOpener.Open(e.Uri);
            e.Handled = true;
        }
    }
}
