/*
 * Gives composition a macOS registry accessor in which every read returns null and writes and
 * deletions do nothing, whatever path, key or registry type is passed.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.License.Mac.Services
{
	[Export(typeof(IRegistryIO))]

    public class MacRegistryIO : IRegistryIO
    {
        public string ReadFromRegistry(string regPath, string key, RegistryType registryType = RegistryType.CurrentUser)
		{
			return null;
		}

        public void WriteToRegistry(string regPath, string key, string value, RegistryType registryType = RegistryType.CurrentUser)
		{
		}

        public void DeleteRegistryEntry(string regPath, RegistryType registryType = RegistryType.CurrentUser)
		{
		}
    }
}
