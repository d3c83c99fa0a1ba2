using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.Local.WiSpy.Views
{
    /// <summary>
    /// Interaction logic for WiSpyConnectionTimeoutWarning.xaml
    /// </summary>
    public class WiSpyConnectionTimeoutWarning : Window
    {
    }
}
