/*
 * Window for the tour's opening dialog. Its view model comes in through a write-only property that
 * only sets DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for UserOnboardingDialogWindow.xaml
    /// </summary>
    public partial class UserOnboardingDialogWindow : Window
    {
        #region ItsProps
        public UserOnboardingDialogWindowViewModel ViewModel { set { this.DataContext = value; } }
        #endregion  
    }
}
