/*
 * Declares a single-method contract that reports internet availability as a bool.
 */
namespace RalnoVan.LicenseModule.Interfaces
{
    public interface INetworkConnectionService
    {
        bool IsInternetConnectionAvailable();
    }
}
