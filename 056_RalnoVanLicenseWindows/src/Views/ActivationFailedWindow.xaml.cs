using System.Windows;
using System.Windows.Controls;
using RalnoVan.License.Windows.ViewModels;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// Interaction logic for ActivationFailedWindow.xaml
    /// </summary>
    public partial class ActivationFailedWindow : Window
    {
    }
}
