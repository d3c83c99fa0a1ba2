namespace RalnoVan.LicenseModule.Services
{
    /// <summary>
    /// Thrown when a user has exceeded their maximum number of product key deactivations.
    /// </summary>
    public class NoMoreDeactivationsException : TurboActivateException
    {
    }
}
