/*
 * MEF exports this view and injects its view model, which becomes the data context in
 * OnImportsSatisfied. Alias edits are pushed to that view model as they are typed, and when a
 * binding updates the alias box while it has focus, its whole text is selected.
 */
using System.Windows.Controls;
using System.Windows.Interop;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for StarredNetworkDashboardView.xaml
    /// </summary>
    [Export]
    public partial class StarredNetworkDashboardView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        StarredNetworkDashboardViewModel _viewModel = null;

        public StarredNetworkDashboardView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = _viewModel;
        }

        private void NetworkAliasTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Until the imports are satisfied, the data context is not this view model, so edits
            // made before then are dropped.
            if (DataContext is StarredNetworkDashboardViewModel starredNetworkDashVM)
            {
                starredNetworkDashVM.ItsEditableAlias = (sender as TextBox).Text;
            }
        }
        private void NetworkAliasTextBox_TargetUpdated(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Only a focused box is selected, so updates to an unfocused box leave its selection
            // alone.
            if (textBox.IsFocused)
            {
                textBox.SelectAll();
            }
        }
    }
}
