/*
 * Exports this license module's definition through MEF so a host that imports IModuleDefinition
 * can find it; its Initialize does nothing.
 */
using RalnoVan.Infrastructure.Events;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Infrastructure.Mac;
using RalnoVan.Infrastructure.Mac.Interfaces;

namespace RalnoVan.License.Mac
{
    [Export(typeof(IModuleDefinition))]
    public class MacLicenseModuleDefinition
        : IModuleDefinition
    {
        public void Initialize()
        {
        }
    }
}
