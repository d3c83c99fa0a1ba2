using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for StarredNetworkSelectorView.xaml
    /// </summary>
    [Export]
    public partial class StarredNetworkSelectorView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private StarredNetworkSelectorViewModel _viewModel;

        public StarredNetworkSelectorView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
        }
    }
}
