using System;
using System.IO;
using System.Reflection;

namespace RalnoVan.Inssider.Windows.Helpers
{
    /// <summary>
    /// Where the exception and trace logs are kept.
    /// </summary>
    public static class RaygunHelper
    {
        /// <summary>
        /// The folder the exception logger writes in: the entry assembly's company folder under
        /// local application data (the folder itself when the assembly names no company).
        /// </summary>
        public static string GetExceptionLogDir()
        {
            var entry = Assembly.GetEntryAssembly() ?? typeof(RaygunHelper).Assembly;
            var company = entry.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company ?? string.Empty);
        }
    }
}
