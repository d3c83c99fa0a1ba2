namespace RalnoVan.Inssider.Cloud.Windows.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using System.ComponentModel.Composition;
  using RalnoVan.Inssider.Cloud.Windows.ViewModels;

  /// <summary>
  /// Interaction logic for AddRoomView.xaml
  /// </summary>
  [Export]
  public partial class AddRoomView : UserControl
  {
  }
}
