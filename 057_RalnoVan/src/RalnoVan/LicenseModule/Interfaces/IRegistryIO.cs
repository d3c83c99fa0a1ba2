using System.Linq;
using RalnoVan.LicenseModule.Enums;

namespace RalnoVan.LicenseModule.Interfaces
{
    /// <summary>
    /// IRegistryIO is the interface of all of the methods used by Seren to access registry entries on Windows
    /// operating systems.
    /// </summary>
    public interface IRegistryIO
    {
        /// <summary>
        /// ReadFromRegistry reads the contents of a windows registry entry as specified in the argument definitions,
        /// regPath, key, and registryType.
        /// </summary>
        /// <param name="regPath">Defines the path in the registry to read from.  Note, this does not include the
        /// key to be read.</param>
        /// <param name="key">Defines the specific key within the regPath (above) to return the value of.</param>
        /// <param name="registryType">Optionally defines whether the read is from the LocalMachine or CurrentUser
        /// registry hives.  Note that if this argument is omitted, the CurrentUser hive is always accessed.</param>
        /// <returns>A string result containing the contents of the registry key.</returns>
        string ReadFromRegistry(string regPath, string key, RegistryType registryType = RegistryType.CurrentUser);

        /// <summary>
        /// WriteToRegistry writes the contents of a value to a registry entry as specified in the arguments
        /// regPath, key, and value.
        /// </summary>
        /// <param name="regPath">Defines the path in the registry to write to.  Note, this does not include
        /// the key to be written to.</param>
        /// <param name="key">Defines the specific key within the regPath (above) to write to.</param>
        /// <param name="value">Specifies the value to write to that key.</param>
        /// <param name="registryType">Optionally defines whether the write is to the LocalMachine or CurrentUser
        /// registry hives.  Note that if this argument is omitted, the CurrentUser hive is always accessed.
        /// Writing to the LocalMachine hive requires administrator access to execute.</param>
        void WriteToRegistry(string regPath, string key, string value, RegistryType registryType = RegistryType.CurrentUser);

        /// <summary>
        /// DeleteRegistryEntry permamently removes the specified registry key from the specified registry path.
        /// Use with care.
        /// </summary>
        /// <param name="regPath">Defines the path in the registry to remove the key from.  Note this argument does
        /// not include the key itself.</param>
        /// <param name="registryType">Optionally specifies whether the CurrentUser or LocalMachine registry hive
        /// should be accessed.  Note that LocalMachine access requires administrator access privileges which
        /// Seren typically does not require.</param>
        void DeleteRegistryEntry(string regPath, RegistryType registryType = RegistryType.CurrentUser);
    }
}
