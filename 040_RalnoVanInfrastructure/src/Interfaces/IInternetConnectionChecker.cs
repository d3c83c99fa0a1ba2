/*
 * Checks connectivity, optionally against a URL the caller supplies.
 */
namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IInternetConnectionChecker
    {
        bool IsConnected(string url = null);
    }
}
