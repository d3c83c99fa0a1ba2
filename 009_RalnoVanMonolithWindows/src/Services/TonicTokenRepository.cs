using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Exceptions;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tonic.Common.Encryption;
using Microsoft.Win32;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export(typeof(ITokenRepository))]
    public class TonicTokenRepository : ITokenRepository
    {
        #region Constants

        private const string REGISTRY_FOLDER_GUID = @"{2731CD14-2F89-41FF-9F35-B166D12E4C4A}";

        #endregion Constants

        #region Private Data

        #region Registry Locations

        private readonly IRegistryIO _tonicRegIO;

        #endregion Registry Locations
        #endregion Private Data
    }
}
