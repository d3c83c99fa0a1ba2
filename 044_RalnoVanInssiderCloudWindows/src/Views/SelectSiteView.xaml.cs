/*
 * A WPF user control exported to MEF by its type, with a snapshot view model injected by
 * composition.
 */
namespace RalnoVan.Inssider.Cloud.Windows.Views
{
  using System.ComponentModel.Composition;
  using RalnoVan.Inssider.Cloud.Windows.ViewModels;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for SelectSiteView.xaml
  /// </summary>
  [Export]
  public partial class SelectSiteView : UserControl
  {
    #region Imports

    /// <summary>
    /// MEF assigns this field while composing the view; before that it holds null.
    /// </summary>
    [Import]
    private SnapshotViewModel _snapshotViewModel;

    #endregion
  }
}
