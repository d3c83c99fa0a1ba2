using System.Windows;
using static RalnoVan.Infrastructure.ResourceUtils;

namespace RalnoVan.Monolith.Windows.Views
{
    public partial class MultipleSweepDeviceConnectedWarningWindow : Window
    {
    }
}
