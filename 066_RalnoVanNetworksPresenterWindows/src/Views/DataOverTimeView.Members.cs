using System.Windows;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class DataOverTimeView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public DataOverTimeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A size set through a binding skips the CLR setter; it reaches the view model's size
        /// command here, as the setter passes it. Before the import sets the data context nothing runs.
        /// </summary>
        private static void ControlSizePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ((DataOverTimeView)d).DataContext as DataOverTimeViewModel;
            if (viewModel != null && viewModel.ItsSizeChangedCommand != null)
            {
                viewModel.ItsSizeChangedCommand.Execute(e.NewValue);
            }
        }
    }
}
