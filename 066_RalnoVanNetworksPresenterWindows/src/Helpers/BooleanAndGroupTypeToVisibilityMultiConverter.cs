using RalnoVan.WiFi.Enums;
using System.Windows.Data;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class BooleanAndGroupTypeToVisibilityMultiConverter : IMultiValueConverter
    {
    }
}
