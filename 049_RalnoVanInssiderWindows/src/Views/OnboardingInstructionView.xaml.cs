/*
 * Exported onboarding instruction control whose OnboardingViewModel arrives by field import and
 * becomes its data context.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for OnboardingInstructionView.xaml
    /// </summary>
    [Export]
    public partial class OnboardingInstructionView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private OnboardingViewModel _viewModel;

        public OnboardingInstructionView()
        {
            this.InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            // This runs only after composition has filled the private field, which is why it isn't
            // in the constructor.
            this.DataContext = _viewModel;
        }
    }
}
