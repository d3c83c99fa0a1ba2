using System.Linq;
using System.Reflection;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Reads the program's settings from its assembly's metadata (see <see cref="AppSettingsProvider"/>).
    /// </summary>
    public static class AppSettingsReader
    {
        /// <summary>
        /// The value of the assembly's metadata entry with this key; null when it has none.
        /// </summary>
        public static object GetMetadata(Assembly assembly, string key)
        {
            return assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(entry => entry.Key == key)?.Value;
        }
    }
}
