/*
 * Exported status bar call-to-action control whose ICallToActionViewModel is injected through a
 * set-only property.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.Interfaces;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for StatusBarCallToActionView.xaml
    /// </summary>
    [Export]
    public partial class StatusBarCallToActionView : UserControl
    {
        [Import]
        public ICallToActionViewModel ViewModel
        {
            // With no getter or field, the injected view model is kept only as DataContext for
            // XAML bindings.
            set
            {
                DataContext = value;
            }
        }

        public StatusBarCallToActionView()
        {
            this.InitializeComponent();
        }
    }
}
