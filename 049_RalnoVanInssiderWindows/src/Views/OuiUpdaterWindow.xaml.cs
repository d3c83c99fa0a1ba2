/*
 * Hosts the updater view model and cancels its update whenever the window closes, whether from the
 * cancel button or otherwise.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for OuiUpdaterWindow.xaml
    /// </summary>
    public partial class OuiUpdaterWindow : Window
    {
        public OuiUpdaterWindow(OuiUpdaterViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
            Closing += OnWindowClosing;
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Unsubscribing first makes cancellation run at most once per window.
            Closing -= OnWindowClosing;

            // Exceptions here, including a null DataContext, are logged, and closing still goes
            // ahead.
            try
            {
                (DataContext as OuiUpdaterViewModel).CancelUpdate();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Exception in OuiUpdaterWindow::OnWindowClosing(): {ex.Message}");
            }
        }

        private void OnCancelButtonClicked(object sender, RoutedEventArgs args)
        {
            // Cancellation happens in OnWindowClosing, which Close triggers.
            Close();
        }
    }
}
