// Stand-in for Prism 4 (not served by any registry here): a module, a catalog entry and the module initializer contract.
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A unit of the program that sets itself up in <see cref="Initialize"/>.</summary>
    public interface IModule
    {
        void Initialize();
    }

    /// <summary>Creates the module a catalog entry names and initializes it.</summary>
    public interface IModuleInitializer
    {
        void Initialize(ModuleInfo moduleInfo);
    }

    public enum ModuleState
    {
        NotStarted,
        Initialized
    }
}
