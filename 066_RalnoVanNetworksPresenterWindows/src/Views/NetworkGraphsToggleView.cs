/*
 * An MEF-exported user control that receives its NetworkGraphsToggleViewModel through a field
 * import. Implementing IPartImportsSatisfiedNotification lets it react once MEF has filled that
 * import.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for NetworkGraphsToggleView
    /// </summary>
    [Export]
    public partial class NetworkGraphsToggleView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        NetworkGraphsToggleViewModel NetworkGraphsToggleViewModel;
    }
}
