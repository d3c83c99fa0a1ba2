/*
 * A WPF sidebar control exported to MEF by its type, which receives a snapshot view model when
 * composed.
 */
namespace RalnoVan.Inssider.Cloud.Windows.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using System.ComponentModel.Composition;
  using RalnoVan.Inssider.Cloud.Windows.ViewModels;

  /// <summary>
  /// Interaction logic for ContextualSidebarView.xaml
  /// </summary>
  [Export]
  public partial class ContextualSidebarView : UserControl
  {
    #region Imports

    /// <summary>
    /// The MEF container sets this field when it composes the view; it is null before composition.
    /// </summary>
    [Import]
    private SnapshotViewModel _snapshotViewModel;

    #endregion
  }
}
