/*
 * Offers BaseAppFeatureProvider's inherited behaviour, unchanged, as an MEF export.
 */
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.Services {
    /// <summary>
    /// MEF imports of IAppFeatureProvider can receive this class through the contract type.
    /// </summary>
    [Export(typeof(IAppFeatureProvider))]
    public class OfficeAppFeatureProvider : BaseAppFeatureProvider {
    }
}
