/*
 * A WPF user control exported to MEF by its type; composition supplies its snapshot view model.
 */
namespace RalnoVan.Inssider.Cloud.Windows.Views
{
  using System.ComponentModel.Composition;
  using System.Windows;
  using System.Windows.Controls;
  using RalnoVan.Inssider.Cloud.Windows.ViewModels;

  /// <summary>
  /// Interaction logic for CaptureRoomSnapshotView.xaml
  /// </summary>
  [Export]
  public partial class CaptureRoomSnapshotView : UserControl
  {
    #region Imports

    /// <summary>
    /// MEF fills this private field during composition, and it stays null until then.
    /// </summary>
    [Import]
    private SnapshotViewModel _sessionContextModel;

    #endregion
  }
}
