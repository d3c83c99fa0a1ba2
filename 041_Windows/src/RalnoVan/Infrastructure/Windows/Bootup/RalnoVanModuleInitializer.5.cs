/*
 * Exports an empty MefModuleInitializer subclass, which keeps Prism's module initialization
 * unchanged.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// Registered under the IModuleInitializer contract rather than its own class type.
    /// </summary>
    [Export(typeof(IModuleInitializer))]
    public class RalnoVanModuleInitializer : MefModuleInitializer
    {
    }
}
