/*
 * MEF exports this control, imports its view model into a field, and makes that view model the
 * data context only once composition has finished.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for FileProgressView.xaml
    /// </summary>
    [Export]
    public partial class FileProgressView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private ViewModels.FileProgressViewModel _viewModel = null;

        public FileProgressView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            // The import is filled in after the constructor runs, so the data context can only be
            // set from here.
            this.DataContext = _viewModel;
        }
    }
}
