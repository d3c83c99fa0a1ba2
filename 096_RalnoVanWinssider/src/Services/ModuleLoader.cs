/*
 * Module loader implementing IModuleLoader, with a protected list of supported module GUID strings
 * that subclasses can read.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Serializers;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Winssider.Services
{
    public class ModuleLoader : IModuleLoader
    {
        protected readonly List<string> _supportedModulesGuids;
    }
}
