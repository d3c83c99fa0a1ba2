namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// Whether a registration attempt ended with the product registered.
    /// </summary>
    public enum RegistrationStatusEnum
    {
        NotRegistered,
        Registered
    }
}
