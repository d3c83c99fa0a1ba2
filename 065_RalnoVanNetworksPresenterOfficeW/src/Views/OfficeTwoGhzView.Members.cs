using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using System.Windows;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeTwoGhzView
    {
        /// <summary>
        /// The graph's grid gives the size the band view model draws at, as 066 TwoGhzView's does.
        /// </summary>
        public OfficeTwoGhzView()
        {
            InitializeComponent();
            Container.SizeChanged += (sender, e) => ControlSize = e.NewSize;
        }

        /// <summary>
        /// The Office 2.4 GHz band view model (the one the size callback below drives) becomes the data context.
        /// </summary>
        [Import]
        private OfficeTwoGhzViewModel ItsViewModel { set { DataContext = value; } }

        /// <summary>
        /// A size set through a binding skips the CLR setter; it reaches the band view model's
        /// size command here. Any other data context is left alone.
        /// </summary>
        private static void ControlSizeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ((OfficeTwoGhzView)d).DataContext as BaseNetworkViewModel;
            if (viewModel != null && viewModel.ItsSizeChangedCommand != null)
            {
                viewModel.ItsSizeChangedCommand.Execute(e.NewValue);
            }
        }

        /// <summary>
        /// The half of the view in this code base holds no subscription or resource to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
