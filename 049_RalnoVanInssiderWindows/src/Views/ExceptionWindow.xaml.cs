/*
 * Crash-report dialog that puts the application name from resources into its message and title,
 * and returns true when OK is handled.
 */
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.ViewModels;

// ReSharper disable InconsistentNaming

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for ExceptionWindow.xaml
    /// </summary>
    public partial class ExceptionWindow
    {
        public ExceptionWindow()
        {
            InitializeComponent();
            // A missing "_appTitle" resource makes the indexer return null, so "Application" is
            // used instead.
            var appName = Application.Current.Resources["_appTitle"] ?? "Application";
            Message.Text = $"{appName} needs to close because of an unexpected error. This crash report will help us fix the issue.";
            Title = $"{appName} Crash Report";
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog then
            // returns true.
            DialogResult = true;
        }
    }
}
