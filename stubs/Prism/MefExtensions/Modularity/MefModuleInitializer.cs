// Stand-in for Prism 4's MEF extensions (not served by any registry here): the module initializer over MEF.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>Catalogs of parts downloaded at run time; none are downloaded here.</summary>
    public class DownloadedPartCatalogCollection
    {
    }

    /// <summary>
    /// Creates each module a catalog entry names, taking the module exported to MEF under the entry's name or type
    /// when there is one and otherwise asking the service locator for the type, then calls
    /// <see cref="IModule.Initialize"/> and marks the entry initialized.
    /// </summary>
    [Export(typeof(IModuleInitializer))]
    public class MefModuleInitializer : IModuleInitializer
    {
        private readonly IServiceLocator serviceLocator;
        private readonly ILoggerFacade loggerFacade;

        [ImportingConstructor]
        public MefModuleInitializer(IServiceLocator serviceLocator, ILoggerFacade loggerFacade, DownloadedPartCatalogCollection downloadedPartCatalogs, AggregateCatalog aggregateCatalog)
        {
            if (serviceLocator == null)
                throw new ArgumentNullException("serviceLocator");
            this.serviceLocator = serviceLocator;
            this.loggerFacade = loggerFacade ?? new TraceLogger();
        }

        /// <summary>The modules exported to the container with <see cref="ModuleExportAttribute"/>.</summary>
        [ImportMany(AllowRecomposition = true)]
        private IEnumerable<Lazy<IModule, IModuleExport>> ImportedModules { get; set; }

        public void Initialize(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null)
                throw new ArgumentNullException("moduleInfo");
            if (moduleInfo.State == ModuleState.Initialized)
                return;
            try
            {
                IModule module = CreateModule(moduleInfo);
                module.Initialize();
                moduleInfo.State = ModuleState.Initialized;
            }
            catch (Exception ex)
            {
                loggerFacade.Log("Module '" + moduleInfo.ModuleName + "' failed to initialize: " + ex.Message, Category.Exception, Priority.High);
                throw;
            }
        }

        protected virtual IModule CreateModule(ModuleInfo moduleInfo)
        {
            var exports = (ImportedModules ?? Enumerable.Empty<Lazy<IModule, IModuleExport>>()).ToList();
            var byName = exports.FirstOrDefault(e => e.Metadata.ModuleName == moduleInfo.ModuleName);
            if (byName != null)
                return byName.Value;

            Type moduleType = Type.GetType(moduleInfo.ModuleType, true);
            var byType = exports.FirstOrDefault(e => e.Metadata.ModuleType == moduleType);
            if (byType != null)
                return byType.Value;

            return (IModule)serviceLocator.GetInstance(moduleType);
        }
    }
}
