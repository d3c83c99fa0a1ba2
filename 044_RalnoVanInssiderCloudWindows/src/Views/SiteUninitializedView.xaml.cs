/*
 * A WPF user control exported to MEF by its type; composition hands it a snapshot view model.
 */
namespace RalnoVan.Inssider.Cloud.Windows.Views
{
  using System.Windows.Controls;
  using System.ComponentModel.Composition;
  using RalnoVan.Inssider.Cloud.Windows.ViewModels;

  /// <summary>
  /// Interaction logic for SiteUninitializedView.xaml
  /// </summary>
  [Export]
  public partial class SiteUninitializedView : UserControl
  {
    #region Imports

    /// <summary>
    /// Injected by MEF during composition despite being private; null until the view is composed.
    /// </summary>
    [Import]
    private SnapshotViewModel _snapshotViewModel;

    #endregion
  }
}
