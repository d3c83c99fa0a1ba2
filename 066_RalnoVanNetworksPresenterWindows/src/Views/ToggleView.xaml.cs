/*
 * Code-behind for a MEF-exported user control; it receives its ToggleViewModel by import and,
 * through IPartImportsSatisfiedNotification, is notified once imports are set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ToggleView.xaml
    /// </summary>
    [Export]
    public partial class ToggleView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private ToggleViewModel itsViewModel;

        private bool itsViewLoaded = false;
    }
}
