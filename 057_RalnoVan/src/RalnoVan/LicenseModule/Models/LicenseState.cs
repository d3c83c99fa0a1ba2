namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// What is known of the license when no license could be read.
    /// </summary>
    public enum LicenseState
    {
        Unknown
    }
}
