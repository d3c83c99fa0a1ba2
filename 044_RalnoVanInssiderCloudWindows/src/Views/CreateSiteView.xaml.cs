/*
 * A WPF user control exported to MEF by its type; the container injects its snapshot view model.
 */
namespace RalnoVan.Inssider.Cloud.Windows.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using System.ComponentModel.Composition;
  using RalnoVan.Inssider.Cloud.Windows.ViewModels;

  /// <summary>
  /// Interaction logic for CreateSiteView.xaml
  /// </summary>
  [Export]
  public partial class CreateSiteView : UserControl
  {
    #region Imports

    /// <summary>
    /// Filled by MEF during composition even though it is private; null until the view is composed.
    /// </summary>
    [Import]
    private SnapshotViewModel _snapshotViewModel;

    #endregion
  }
}
