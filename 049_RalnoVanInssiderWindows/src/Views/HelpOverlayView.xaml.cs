/*
 * Exported help overlay control that uses its imported view model as its data context. Clicking a
 * help link passes the link's URI to Process.Start, and clicking the image border runs the view
 * model's hide-help command with no parameter, so ViewModel must be imported before that click.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for HelpOverlayView.xaml
    /// </summary>
    [Export]
    public partial class HelpOverlayView : UserControl
    {
        private HelpOverlayViewModel _viewModel;

        [Import]
        public HelpOverlayViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                // Keeping the field and DataContext in step lets XAML bindings follow whatever
                // view model composition injects.
                _viewModel = value;
                DataContext = value;
            }
        }

        public HelpOverlayView()
        {
            this.InitializeComponent();
        }

        private void HelpLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString(), "Toast");
        }

        private void imageBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ViewModel.ItsHideHelpCommand.Execute(null);
        }
    }
}
