#region

using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.ViewModels;

#endregion

namespace RalnoVan.Inssider.Windows.Views
{
  /// <summary>
  /// Interaction logic for AboutWindow.xaml
  /// </summary>
  public partial class AboutWindow : Window
  {
  }
}
