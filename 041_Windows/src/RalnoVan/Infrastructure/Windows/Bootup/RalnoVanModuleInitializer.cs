/*
 * Acts as Prism's MEF module initializer and decides whether each catalog module is really
 * created. The base class builds a module only when three things hold: its type resolves among
 * already loaded assemblies, the type carries RalnoVanModuleAttribute, and the imported
 * IModuleLoader accepts that attribute. Otherwise a shared do-nothing NullModule is returned, so
 * initialization carries on without the module.
 */
namespace RalnoVan.Infrastructure.Windows.Bootup
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Practices.Prism.Logging;
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.ServiceLocation;
    [Export(typeof(IModuleInitializer))]
    public class RalnoVanModuleInitializer : MefModuleInitializer
    {
        private readonly IModule nullModule;
        private readonly IModuleLoader moduleLoader;
        [ImportingConstructor]
        public RalnoVanModuleInitializer(IModuleLoader moduleLoader, IServiceLocator serviceLocator, ILoggerFacade loggerFacade, DownloadedPartCatalogCollection downloadedPartCatalogs, AggregateCatalog aggregateCatalog)
            : base(serviceLocator, loggerFacade, downloadedPartCatalogs, aggregateCatalog)
        {
            this.moduleLoader = moduleLoader;
            // One NullModule instance is reused for every skipped module, since it holds no state.
            this.nullModule = new NullModule();
        }
        protected override IModule CreateModule(ModuleInfo moduleInfo)
        {
            var typeName = moduleInfo.ModuleType;
            // The resolver matches only assemblies already loaded into the AppDomain by full name,
            // so a type whose assembly is not loaded yields null instead of being loaded.
            var moduleType = Type.GetType(typeName, assemblyName => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == assemblyName.FullName), null);
            if (moduleType == null)
            {
                return this.nullModule;
            }
            var moduleAttribute = (RalnoVanModuleAttribute)Attribute.GetCustomAttribute(moduleType, typeof(RalnoVanModuleAttribute));
            // A type without the attribute is skipped just like one the loader rejects.
            if (moduleAttribute == null || !this.moduleLoader.ShouldLoadModuleWithAttribute(moduleAttribute))
            {
                return this.nullModule;
            }
            return base.CreateModule(moduleInfo);
        }
    }
}
