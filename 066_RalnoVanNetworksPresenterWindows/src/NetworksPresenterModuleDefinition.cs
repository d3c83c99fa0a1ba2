/*
 * Declares a Prism module, tagged with a fixed GUID by the RalnoVanModule attribute, whose
 * Initialize does nothing.
 */
using Microsoft.Practices.Prism.Modularity;
using System;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.NetworksPresenter.Windows
{
    [RalnoVanModule(typeof(NetworksPresenterModuleDefinition), Guid = "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6")]
    public class NetworksPresenterModuleDefinition : IModule
    {
        public void Initialize()
        {
        }
    }
}
