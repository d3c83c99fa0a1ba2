using System.Windows;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class RadioRssiOverTimeView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public RadioRssiOverTimeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new control size reaches the view model's size command, as in DataOverTimeView; before
        /// the import sets the data context nothing runs.
        /// </summary>
        private static void OnItsControlSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ((RadioRssiOverTimeView)d).DataContext as DataOverTimeViewModel;
            if (viewModel != null && viewModel.ItsSizeChangedCommand != null)
            {
                viewModel.ItsSizeChangedCommand.Execute(e.NewValue);
            }
        }
    }
}
