// Stand-in for Prism 4's MEF extensions (not served by any registry here): marks a class as a module export.
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>What a module export tells about its module (MEF metadata view).</summary>
    public interface IModuleExport
    {
        string ModuleName { get; }

        Type ModuleType { get; }
    }

    /// <summary>Exports the class under the <see cref="IModule"/> contract, with its name and type as metadata.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute, IModuleExport
    {
        public ModuleExportAttribute(Type moduleType)
            : this(moduleType == null ? null : moduleType.Name, moduleType)
        {
        }

        public ModuleExportAttribute(string moduleName, Type moduleType)
            : base(typeof(IModule))
        {
            if (moduleType == null)
                throw new ArgumentNullException("moduleType");
            ModuleName = moduleName;
            ModuleType = moduleType;
        }

        public string ModuleName { get; private set; }

        public Type ModuleType { get; private set; }
    }
}
