using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Validators
{
    /// <summary>
    /// The outcome of a validation: valid, or not with the reason.
    /// </summary>
    public class ValidationResult
    {
        public bool IsValid { get; set; }

        [CanBeNull]
        public string ErrorMessage { get; set; }
    }
}
