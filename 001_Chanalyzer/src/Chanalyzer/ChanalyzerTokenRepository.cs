/*
 * Stores a download token as the DownloadToken value under the Chanalyzer key in the current
 * user's registry hive, reading and writing through the injected registry helper.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;

namespace Chanalyzer
{
    [Export(typeof(ITokenRepository))]
    public class ChanalyzerTokenRepository : ITokenRepository
    {
        private readonly IRegistryIO _registryIO;

        [ImportingConstructor]
        public
            ChanalyzerTokenRepository(
            [NotNull] IRegistryIO registryIO)
        {
            this._registryIO = registryIO;
        }

        public void
            SaveToken(
            [CanBeNull] string token)
        {
            // A null token is passed straight to the registry helper.
            _registryIO.WriteToRegistry(@"SOFTWARE\RalnoVan\Chanalyzer", "DownloadToken", token, RegistryType.CurrentUser);
        }

        [CanBeNull]
        public string
            ReadToken()
        {
            return _registryIO.ReadFromRegistry(@"SOFTWARE\RalnoVan\Chanalyzer", "DownloadToken", RegistryType.CurrentUser);
        }

        /// <summary>
        /// Clears the token by writing an empty string rather than removing the registry value.
        /// </summary>
        public void DeleteToken()
        {
            _registryIO.WriteToRegistry(@"SOFTWARE\RalnoVan\Chanalyzer", "DownloadToken", "", RegistryType.CurrentUser);
        }
    }
}
