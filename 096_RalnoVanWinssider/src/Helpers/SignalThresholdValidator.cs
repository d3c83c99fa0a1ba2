/*
 * A WPF ValidationRule exported through MEF that holds two prebuilt failed results, one for a
 * channel that is too high and one for a channel that is too low.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Helpers
{
    [Export]
    public partial class SignalThresholdValidator : ValidationRule
    {
        private ValidationResult ItsInvalidChannelTooHigh = new ValidationResult(false, "This channel is too high.");
        private ValidationResult ItsInvalidChannelTooLow = new ValidationResult(false, "This channel is too low.");
    }
}
