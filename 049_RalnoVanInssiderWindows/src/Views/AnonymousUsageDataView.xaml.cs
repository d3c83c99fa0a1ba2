using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace RalnoVan.Inssider.Windows.Views
{
    [System.ComponentModel.Composition.Export]
    public partial class AnonymousUsageDataView : Window
    {
        ViewModels.AnonymousUsageDataViewModel viewModel;

        /// <summary>
        /// Hooks the window into the MEF framework so dependency-injection works properly.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        public ViewModels.AnonymousUsageDataViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                // The field stays null until MEF sets this import.
                viewModel = value;

                // Now that we've imported and set the viewmodel,
                // set the window's datacontext
                this.DataContext = value;
            }
        }

        public AnonymousUsageDataView()
        {
            this.InitializeComponent();
        }

        private void ExportLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's local file path is started with the fixed argument "AnonymousData", so
            // the URI must resolve to a local path.
            Process.Start(e.Uri.LocalPath, "AnonymousData");
        }

        /// <summary>
        /// Closing never completes here: clearing the flag hides the window through the view model,
        /// and cancelling keeps this same exported instance alive for reuse.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ViewModel.ItsShowAnonymousUsageDataWindowFlag = false;
            e.Cancel = true;
        }
    }
}
