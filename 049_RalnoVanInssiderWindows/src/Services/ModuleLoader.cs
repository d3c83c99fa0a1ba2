/*
 * A module loader that keeps the list of module GUIDs it supports.
 */
using System.Collections.Generic;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Inssider.Windows.Services
{
    public partial class ModuleLoader : IModuleLoader
    {
        protected readonly List<string> _supportedModulesGuids;
    }
}
