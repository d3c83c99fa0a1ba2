// Stand-in for Prism 4's MEF extensions (not served by any registry here): the bootstrapper that starts a program over MEF.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// <see cref="Run"/> builds the module catalog, the part catalog and the container, sets the service locator,
    /// creates the shell, hands it the container's region manager (the regions its markup names join it) and
    /// initializes it, then initializes the modules. Each step is a method a program may override.
    /// </summary>
    public abstract class MefBootstrapper
    {
        private ILoggerFacade logger;
        private IModuleCatalog moduleCatalog;

        protected AggregateCatalog AggregateCatalog { get; set; }

        protected CompositionContainer Container { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            logger = new TraceLogger();
            moduleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            AggregateCatalog = CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            AddDefaultPartsIfMissing();
            Container = CreateContainer();
            ConfigureContainer();
            var locator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.GetExportedValue<IRegionManager>());
                RegionHosts.CreateWaitingRegions();
                InitializeShell();
            }
            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual AggregateCatalog CreateAggregateCatalog()
        {
            return new AggregateCatalog();
        }

        /// <summary>Adds the program's parts to <see cref="AggregateCatalog"/>.</summary>
        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected virtual CompositionContainer CreateContainer()
        {
            return new CompositionContainer(AggregateCatalog);
        }

        /// <summary>Puts the bootstrapper's own services into the container.</summary>
        protected virtual void ConfigureContainer()
        {
            var batch = new CompositionBatch();
            batch.AddExportedValue<ILoggerFacade>(logger);
            batch.AddExportedValue<IModuleCatalog>(moduleCatalog);
            batch.AddExportedValue<IServiceLocator>(new MefServiceLocatorAdapter(Container));
            batch.AddExportedValue<AggregateCatalog>(AggregateCatalog);
            batch.AddExportedValue<DownloadedPartCatalogCollection>(new DownloadedPartCatalogCollection());
            Container.Compose(batch);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// Adds every module exported with <see cref="ModuleExportAttribute"/> that the catalog lacks, then initializes
        /// the catalog's modules through the container's <see cref="IModuleInitializer"/>, each after the modules it
        /// depends on.
        /// </summary>
        protected virtual void InitializeModules()
        {
            foreach (var export in Container.GetExports<IModule, IModuleExport>())
            {
                string name = export.Metadata.ModuleName;
                if (!moduleCatalog.Modules.Any(m => m.ModuleName == name))
                    moduleCatalog.AddModule(new ModuleInfo(name, export.Metadata.ModuleType.AssemblyQualifiedName));
            }

            var initializer = Container.GetExportedValue<IModuleInitializer>();
            var modules = moduleCatalog.Modules.ToList();
            var inProgress = new HashSet<ModuleInfo>();
            foreach (var module in modules)
                InitializeWithDependencies(module, modules, initializer, inProgress);
        }

        private static void InitializeWithDependencies(ModuleInfo module, List<ModuleInfo> modules, IModuleInitializer initializer, HashSet<ModuleInfo> inProgress)
        {
            if (module.State == ModuleState.Initialized)
                return;
            if (!inProgress.Add(module))
                throw new InvalidOperationException("Module '" + module.ModuleName + "' depends on itself through its dependencies.");
            foreach (string dependency in module.DependsOn)
            {
                var needed = modules.FirstOrDefault(m => m.ModuleName == dependency);
                if (needed == null)
                    throw new InvalidOperationException("Module '" + module.ModuleName + "' depends on '" + dependency + "', which is not in the catalog.");
                InitializeWithDependencies(needed, modules, initializer, inProgress);
            }
            initializer.Initialize(module);
            inProgress.Remove(module);
        }

        /// <summary>The module initializer and region manager of this library serve unless the program's parts export their own.</summary>
        private void AddDefaultPartsIfMissing()
        {
            var contracts = new HashSet<string>(AggregateCatalog.Parts.SelectMany(p => p.ExportDefinitions).Select(e => e.ContractName));
            if (!contracts.Contains(AttributedModelServices.GetContractName(typeof(IModuleInitializer))))
                AggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(MefModuleInitializer)));
            if (!contracts.Contains(AttributedModelServices.GetContractName(typeof(IRegionManager))))
                AggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(RegionManager)));
        }
    }
}
