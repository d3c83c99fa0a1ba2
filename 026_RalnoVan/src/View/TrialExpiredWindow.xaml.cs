/*
 * Dialog code-behind where the continue button returns a true dialog result, and the quit button
 * closes without one.
 */
using System.Windows;

namespace RalnoVan.View
{
    public partial class TrialExpiredWindow : Window
    {
        public TrialExpiredWindow()
        {
            this.InitializeComponent();
        }

        private void ContinueTrialButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void QuitPNAButton_Click(object sender, RoutedEventArgs e)
        {
            // With no result set, a ShowDialog caller receives false, which separates quitting
            // from continuing.
            this.Close();
        }
    }
}
