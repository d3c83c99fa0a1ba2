/*
 * About window code-behind whose AboutWindowViewModel is injected by MEF, with OnImportsSatisfied
 * called after that import is set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window, IPartImportsSatisfiedNotification
    {
        [Import]
        private AboutWindowViewModel _viewModel;
    }
}
