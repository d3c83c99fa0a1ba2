namespace RalnoVan.UserOnboarding.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserOnboardingWindowOverlay.xaml
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "IDs are prefixed with this.")]
    public partial class UserOnboardingWindowOverlay : UserControl
    {
        /// <summary>
        /// Indicates whether the overlay has been initialized.
        /// </summary>
        private bool ItsInitializedFlag;
    }
}
