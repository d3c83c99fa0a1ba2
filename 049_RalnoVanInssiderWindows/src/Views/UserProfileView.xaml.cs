/*
 * Exported user profile menu control that binds to an imported UserProfileViewModel and forwards
 * menu clicks to its commands. Once the field is filled, OnImportsSatisfied sets the data context,
 * shows or collapses the restart-as-admin item with its separator from one flag, and enables the
 * item from a second flag. Each click handler reads the view model back from DataContext rather
 * than from the field.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for UserProfileView.xaml
    /// </summary>
    [Export]
    public partial class UserProfileView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private UserProfileViewModel _userProfileViewModel;
        
        public UserProfileView()
        {
            this.InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = _userProfileViewModel;
            // The chained assignment gives the separator and the menu item the same visibility, so
            // hiding the item leaves no stray separator.
            this.RestartSeparator.Visibility = this.RestartMenuItem.Visibility = this._userProfileViewModel.ItsShowRestartAsAdminFlag ? Visibility.Visible : Visibility.Collapsed;
            this.RestartMenuItem.IsEnabled = this._userProfileViewModel.ItsEnableRestartAsAdminFlag;
        }

        private void ManageAccount(object sender, RoutedEventArgs e)
        {
            UserProfileViewModel userProfileViewModel = this.DataContext as UserProfileViewModel;
            // If DataContext is null or holds another type, the click is ignored instead of
            // throwing.
            if (userProfileViewModel == null)
                return;
            userProfileViewModel.ItsManageAccountCommand.Execute(null);
        }

        private void ViewSnapshots(object sender, RoutedEventArgs e)
        {
            UserProfileViewModel userProfileViewModel = this.DataContext as UserProfileViewModel;
            if (userProfileViewModel == null)
                return;
            userProfileViewModel.ItsViewSnapshotsCommand.Execute(null);
        }

        private void SignOut(object sender, RoutedEventArgs e)
        {
            UserProfileViewModel userProfileViewModel = this.DataContext as UserProfileViewModel;
            if (userProfileViewModel == null)
                return;
            userProfileViewModel.ItsSignOutCommand.Execute(null);
        }

        private void RestartAsAdmin(object sender, RoutedEventArgs e)
        {
            UserProfileViewModel userProfileViewModel = this.DataContext as UserProfileViewModel;
            if (userProfileViewModel == null)
                return;
            userProfileViewModel.ItsRestartAsAdminCommand.Execute(null);
        }
    }
}
