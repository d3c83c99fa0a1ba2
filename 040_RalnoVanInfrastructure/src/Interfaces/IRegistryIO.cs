/*
 * Reads and writes string values at a path and key, and deletes entries by path alone; each method
 * uses the current-user hive unless another RegistryType is passed.
 */
using RalnoVan.Infrastructure.Enums;

namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IRegistryIO
    {
        string ReadFromRegistry(string regPath, string key, RegistryType registryType = RegistryType.CurrentUser);

        void WriteToRegistry(string regPath, string key, string value, RegistryType registryType = RegistryType.CurrentUser);

        void DeleteRegistryEntry(string regPath, RegistryType registryType = RegistryType.CurrentUser);
    }
}
