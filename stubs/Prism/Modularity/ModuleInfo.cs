// Stand-in for Prism 4 (not served by any registry here): one entry of a module catalog.
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>Names a module, its type (assembly-qualified) and the modules it needs first.</summary>
    public class ModuleInfo
    {
        public ModuleInfo()
        {
            DependsOn = new Collection<string>();
        }

        public ModuleInfo(string moduleName, string moduleType)
            : this()
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
        }

        public string ModuleName { get; set; }

        public string ModuleType { get; set; }

        /// <summary>Names of the modules to initialize before this one.</summary>
        public Collection<string> DependsOn { get; set; }

        public ModuleState State { get; set; }
    }
}
