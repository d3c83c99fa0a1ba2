/*
 * Registers this class with MEF as the exported IChanalyzerUIStringsProvider implementation,
 * holding a ResourceManager.
 */
using System.ComponentModel.Composition;
using System.Resources;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Tonic.Common.Services
{
    [Export(typeof(IChanalyzerUIStringsProvider))]
    public partial class ChanalyzerUIStringsProvider: IChanalyzerUIStringsProvider
    {
        /// <summary>
        /// Readonly, so it can be assigned only at construction.
        /// </summary>
        private readonly ResourceManager _resourceManager;
    }
}
