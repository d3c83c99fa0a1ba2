using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.InssiderPro.Services
{
    /// <summary>
    /// Keeps the sign-in token of this program in the current user's registry.
    /// </summary>
    public class InssiderProTokenRepository : ITokenRepository
    {
        private const string RegistryPath = @"SOFTWARE\RalnoVan\InssiderPro";
        private const string TokenName = "DownloadToken";

        private readonly IRegistryIO registryIO;

        public InssiderProTokenRepository(IRegistryIO registryIO)
        {
            this.registryIO = registryIO;
        }

        public void SaveToken(string token)
        {
            registryIO.WriteToRegistry(RegistryPath, TokenName, token, RegistryType.CurrentUser);
        }

        public string ReadToken()
        {
            return registryIO.ReadFromRegistry(RegistryPath, TokenName, RegistryType.CurrentUser);
        }

        /// <summary>
        /// Writes an empty token rather than removing the value, as the other programs' repositories do.
        /// </summary>
        public void DeleteToken()
        {
            registryIO.WriteToRegistry(RegistryPath, TokenName, "", RegistryType.CurrentUser);
        }
    }
}
