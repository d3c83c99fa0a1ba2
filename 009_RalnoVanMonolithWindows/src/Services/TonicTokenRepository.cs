/*
 * Keeps one download token per user in the registry through an injected IRegistryIO. All three
 * operations address the same key path and value name, so saving overwrites, reading returns the
 * latest write, and deleting blanks it.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.Infrastructure.Enums;
using Microsoft.Win32;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    /// Exported under ITokenRepository, so importers ask for the interface and never name this
    /// class.
    /// </summary>
    [Export(typeof(ITokenRepository))]
    public class TonicTokenRepository : ITokenRepository
    {
        #region Constants

        /// <summary>
        /// Must stay const: REGISTRY_PATH is a const built by concatenating it, and that
        /// concatenation is folded at compile time.
        /// </summary>
        private const string REGISTRY_FOLDER_GUID = @"{2731CD14-2F89-41FF-9F35-B166D12E4C4A}";

        #endregion Constants

        #region Private Data

        #region Registry Locations

        /// <summary>
        /// Set only by the constructor; every registry read and write goes through it.
        /// </summary>
        private readonly IRegistryIO _tonicRegIO;

        #endregion Registry Locations
        #endregion Private Data

        /// <summary>
        /// The token is kept in the current user's registry, under the program's folder.
        /// </summary>
        private const string REGISTRY_PATH = @"SOFTWARE\RalnoVan\" + REGISTRY_FOLDER_GUID;
        /// <summary>
        /// The single value name used by save, read and delete alike.
        /// </summary>
        private const string TOKEN_NAME = "DownloadToken";

        /// <summary>
        /// MEF calls this with the one exported IRegistryIO; a missing or duplicate export makes
        /// composition fail.
        /// </summary>
        [ImportingConstructor]
        public TonicTokenRepository(IRegistryIO registryIO)
        {
            _tonicRegIO = registryIO;
        }

        public void SaveToken(string token)
        {
            // One slot only, so each save replaces any earlier token.
            _tonicRegIO.WriteToRegistry(REGISTRY_PATH, TOKEN_NAME, token, RegistryType.CurrentUser);
        }

        public string ReadToken()
        {
            // The CurrentUser argument must match SaveToken's, or the read would look in a
            // different hive from the one written.
            return _tonicRegIO.ReadFromRegistry(REGISTRY_PATH, TOKEN_NAME, RegistryType.CurrentUser);
        }

        /// <summary>
        /// Writes an empty token rather than removing the value, as the other programs' repositories do.
        /// </summary>
        public void DeleteToken()
        {
            _tonicRegIO.WriteToRegistry(REGISTRY_PATH, TOKEN_NAME, "", RegistryType.CurrentUser);
        }
    }
}
