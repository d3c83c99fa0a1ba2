using System.Windows;

namespace RalnoVan.Monolith.Windows.Views
{
    public partial class PreferencesWindow : Window
    {
    }
}
