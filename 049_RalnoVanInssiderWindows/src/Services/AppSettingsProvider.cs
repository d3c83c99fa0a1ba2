using System.Reflection;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// The assembly whose metadata holds the program's settings.
    /// </summary>
    public static class AppSettingsProvider
    {
        /// <summary>
        /// The program's entry assembly; this library when no entry assembly is known (as under a
        /// test runner).
        /// </summary>
        public static Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly() ?? typeof(AppSettingsProvider).Assembly;
        }
    }
}
