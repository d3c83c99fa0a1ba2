using System.Windows;
using RalnoVan.Provisioning;
using static RalnoVan.Infrastructure.ResourceUtils;

namespace RalnoVan.Monolith.Windows.Views
{
    public partial class PacketCaptureConnectionTimeoutWarningWindow : Window
    {
    }
}
