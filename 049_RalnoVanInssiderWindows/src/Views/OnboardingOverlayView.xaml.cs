/*
 * Exported onboarding overlay control whose code-behind only loads its XAML, with no imports or
 * data context set here.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for OnboardingOverlayView.xaml
    /// </summary>
    [Export]
    public partial class OnboardingOverlayView : UserControl
    {
        public OnboardingOverlayView()
        {
            this.InitializeComponent();
        }
    }
}
