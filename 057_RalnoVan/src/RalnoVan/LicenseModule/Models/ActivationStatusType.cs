namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// Whether a licence is activated, as the Windows registration handler asks it.
    /// </summary>
    public enum ActivationStatusType
    {
        NotActivated,
        Success
    }
}
