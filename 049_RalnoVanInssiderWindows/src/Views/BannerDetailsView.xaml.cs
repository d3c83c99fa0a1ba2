/*
 * A composable user control whose injected view model also becomes its binding context, and whose
 * banner hyperlinks are sent to the "Banner" region through a URI built from the link's target.
 */
using RalnoVan.Inssider.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace RalnoVan.Inssider.Windows.Views
{
    [Export]
    public partial class BannerDetailsView : UserControl
    {
        private BannerDetailsViewModel _viewModel;
        [Import]
        public BannerDetailsViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                // Setting DataContext here makes bindings follow whichever view model composition
                // injects, with no separate wiring.
                DataContext = value;
            }
        }
        public BannerDetailsView()
        {
            InitializeComponent();
        }
        private void HandleBannerLinkClicked(object sender, RequestNavigateEventArgs e) 
        {
            RegionManager.Navigate(RegionUriBuilder.Build(e.Uri), "Banner");
        }
    }
}
