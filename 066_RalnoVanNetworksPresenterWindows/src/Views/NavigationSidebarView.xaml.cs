using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for NavigationSidebarView.xaml
    /// </summary>
    [Export]
    public partial class NavigationSidebarView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private NavigationSidebarViewModel _viewModel;

        public NavigationSidebarView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
        }
    }
}
