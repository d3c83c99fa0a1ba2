/*
 * Declares a Prism module identified by a fixed Guid through the RalnoVanModule attribute.
 */
using RalnoVan.Infrastructure.Windows.Bootup;
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition;

namespace RalnoVan.WiFi.Windows.NativeWiFi
{
    [RalnoVanModule(typeof(WlanModuleDefinition), Guid = "7550093C-F499-42EA-91F4-0F0BB407B2A4")]
    public class WlanModuleDefinition : IModule
    {
        /// <summary>
        /// Prism calls this when loading the module; the empty body registers nothing.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
