/*
 * WPF validation rule exported through MEF that holds one valid result and one invalid result.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public partial class SignalThresholdValidator : ValidationRule
    {
        private ValidationResult _validResult;
        private ValidationResult _invalidResult;
    }
}
