using System.Windows;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for SpectrumBandChangeDataResetWarningView.xaml
    /// </summary>
    public partial class SpectrumBandChangeDataResetWarningView : Window
    {
    }
}
