/*
 * Offers Prism's MEF module initializer, with no behavior added, as an exported module
 * initializer.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// The export lets MEF supply this class wherever IModuleInitializer is imported.
    /// </summary>
    [Export(typeof(IModuleInitializer))]
    public class RalnoVanModuleInitializer : MefModuleInitializer
    {
    }
}
