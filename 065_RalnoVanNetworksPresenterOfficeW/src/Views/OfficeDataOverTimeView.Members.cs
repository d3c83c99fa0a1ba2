using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeDataOverTimeView
    {
        /// <summary>
        /// The graph's grid gives the size the view model draws at, as the Office 2.4 GHz view's does.
        /// </summary>
        public OfficeDataOverTimeView()
        {
            InitializeComponent();
            ContainerGrid.SizeChanged += (sender, e) => ControlSize = e.NewSize;
        }

        /// <summary>
        /// The signal-over-time view model (the one the size callback below drives) becomes the data context.
        /// </summary>
        [Import]
        private DataOverTimeViewModel ItsViewModel { set { DataContext = value; } }

        /// <summary>
        /// A size set through a binding skips the CLR setter; it reaches the data-over-time view
        /// model's size command here. Any other data context is left alone.
        /// </summary>
        private static void ControlSizeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ((OfficeDataOverTimeView)d).DataContext as DataOverTimeViewModel;
            if (viewModel != null && viewModel.ItsSizeChangedCommand != null)
            {
                viewModel.ItsSizeChangedCommand.Execute(e.NewValue);
            }
        }
    }
}
