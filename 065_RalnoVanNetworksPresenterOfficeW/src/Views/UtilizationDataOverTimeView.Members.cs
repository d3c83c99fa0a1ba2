using System.Windows;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class UtilizationDataOverTimeView
    {
        public UtilizationDataOverTimeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A size set through a binding skips the CLR setter; it reaches the imported view
        /// model's size command here. Any other data context is left alone.
        /// </summary>
        private static void ControlSizeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ((UtilizationDataOverTimeView)d).DataContext as UtilizationDataOverTimeViewModel;
            if (viewModel != null && viewModel.ItsSizeChangedCommand != null)
            {
                viewModel.ItsSizeChangedCommand.Execute(e.NewValue);
            }
        }
    }
}
